using System;
using System.Windows.Forms;

namespace WPW.UI.Controls.Dialogs
{
	/// <summary>
	/// Asks for the user name and password a WebDAV server wants.
	/// </summary>
	public class LoginDialog : Form
	{
		private System.Windows.Forms.Label UserNameLabel;
		private System.Windows.Forms.TextBox UserNameTextBox;
		private System.Windows.Forms.Label PasswordLabel;
		private System.Windows.Forms.TextBox PasswordTextBox;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button CancelLoginButton;

		public LoginDialog()
		{
			InitializeComponent();
		}

		public string UserName
		{
			get { return UserNameTextBox.Text; }
		}

		public string Password
		{
			get { return PasswordTextBox.Text; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.UserNameLabel = new System.Windows.Forms.Label();
			this.UserNameTextBox = new System.Windows.Forms.TextBox();
			this.PasswordLabel = new System.Windows.Forms.Label();
			this.PasswordTextBox = new System.Windows.Forms.TextBox();
			this.OKButton = new System.Windows.Forms.Button();
			this.CancelLoginButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// UserNameLabel
			// 
			this.UserNameLabel.Location = new System.Drawing.Point(8, 16);
			this.UserNameLabel.Name = "UserNameLabel";
			this.UserNameLabel.Size = new System.Drawing.Size(72, 20);
			this.UserNameLabel.TabIndex = 0;
			this.UserNameLabel.Text = "&User name:";
			// 
			// UserNameTextBox
			// 
			this.UserNameTextBox.AccessibleName = "User name";
			this.UserNameTextBox.Location = new System.Drawing.Point(88, 16);
			this.UserNameTextBox.Name = "UserNameTextBox";
			this.UserNameTextBox.Size = new System.Drawing.Size(176, 20);
			this.UserNameTextBox.TabIndex = 1;
			// 
			// PasswordLabel
			// 
			this.PasswordLabel.Location = new System.Drawing.Point(8, 48);
			this.PasswordLabel.Name = "PasswordLabel";
			this.PasswordLabel.Size = new System.Drawing.Size(72, 20);
			this.PasswordLabel.TabIndex = 2;
			this.PasswordLabel.Text = "&Password:";
			// 
			// PasswordTextBox
			// 
			this.PasswordTextBox.AccessibleName = "Password";
			this.PasswordTextBox.Location = new System.Drawing.Point(88, 48);
			this.PasswordTextBox.Name = "PasswordTextBox";
			this.PasswordTextBox.PasswordChar = '*';
			this.PasswordTextBox.Size = new System.Drawing.Size(176, 20);
			this.PasswordTextBox.TabIndex = 3;
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point(112, 88);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(72, 24);
			this.OKButton.TabIndex = 4;
			this.OKButton.Text = "OK";
			// 
			// CancelLoginButton
			// 
			this.CancelLoginButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelLoginButton.Location = new System.Drawing.Point(192, 88);
			this.CancelLoginButton.Name = "CancelLoginButton";
			this.CancelLoginButton.Size = new System.Drawing.Size(72, 24);
			this.CancelLoginButton.TabIndex = 5;
			this.CancelLoginButton.Text = "Cancel";
			// 
			// LoginDialog
			// 
			this.AcceptButton = this.OKButton;
			this.CancelButton = this.CancelLoginButton;
			this.ClientSize = new System.Drawing.Size(280, 124);
			this.Controls.Add(this.UserNameLabel);
			this.Controls.Add(this.UserNameTextBox);
			this.Controls.Add(this.PasswordLabel);
			this.Controls.Add(this.PasswordTextBox);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.CancelLoginButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoginDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Log in";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
