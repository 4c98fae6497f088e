using System;
using System.Reflection;
using System.Collections;
using OfficeExportWizardAddin;
using System.Windows.Forms;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Builds a hierarchy of ordered and unordered lists.
	/// </summary>
	public class ListBuilder
	{
		Stack st = null;
		OfficeParts _theLists = null;
		TextStyle _listStyle = null; // the style of the lists themselves

		public ListBuilder (OfficeComponent parent, TextStyle listStyle)
		{
			_listStyle = listStyle;
			st = new Stack ();
			_theLists = new OfficeParts (parent);
		}

		public OfficeParts TheLists { get { return _theLists; }}

		/// <summary>
		/// The stack holds the open lists, outermost at the bottom, so its depth is the nesting
		/// level of the top list. Each pass pops a list that is too deep, replaces a top list of
		/// the wrong type at the same depth, or pushes one nested list. Levels count from 1, and
		/// the loop ends only when the depth equals desiredLevel. For items at levels 1, 2, 1: the
		/// first pushes A, the second pushes B inside A, and the third pops B and adds to A.
		/// </summary>
		private void AddItem (OfficePart body, TextStyle style, int desiredLevel, int itemNum, Type listType)
		{
			List list = null;
			
			int level = 0;
			do
			{
				try
				{
					level = st.Count;
					if (desiredLevel < level)
					{
						st.Pop();
					}
					list = (List)st.Peek();
					level = st.Count;
					if (desiredLevel == level)
					{ // item no. matches the the current stack depth
						if (!list.GetType().Equals (listType))
						{ // stack top is of other list type ...
							st.Pop();  // so pop it off
						}
					}
					level = st.Count;
					list = (List)st.Peek();
					if (desiredLevel > level)
					{ // item no. is greater than current stack depth
						// ... so add new list in next level of hierarchy
						List newList = (List)listType
							.GetConstructor (new Type[] {Type.GetType("OfficeExportWizardAddin.OfficeComponent, OfficeDocument")})
							.Invoke(new object[] {list});
						newList.PartStyle = _listStyle;
						// add the new list to the list hierarchy
						list.Add (newList);
						// push new list onto the stack
						st.Push(newList);
						list = newList;
						level = st.Count;
					}
				}
				catch (System.InvalidOperationException)
				{ 
					// if we get here we've run out of stuff on the stack
					try
					{
						// Reached when Peek or Pop finds the stack empty
						// (InvalidOperationException). A new outermost list of the requested type
						// is started in TheLists.
						list = (List)listType
							     .GetConstructor (new Type[] {Type.GetType("OfficeExportWizardAddin.OfficeComponent, OfficeDocument")})
							     .Invoke(new object[] {TheLists});
						list.PartStyle = _listStyle;
					}
					catch (Exception e)
					{
						MessageBox.Show (e.ToString());
					}

					st.Push(list);
					TheLists.Content.Add (list);
				}
				finally
				{
					level = st.Count;
					// Runs on both paths, so level is the true stack depth when the loop condition
					// is tested.
					list = (List)st.Peek();
				}
			}
			while (level != desiredLevel);

			// at the right level, now add the item

			ListItem item = new ListItem (list);
			item.Content = body;
			// The body is reparented to its item.
			item.Content.Parent = item;
			list.ListItems.Add (item);
			
			item.PartStyle = style;

			item.ItemNumber = itemNum;
		}

		public void AddItemBulleted (OfficePart body, TextStyle style, int desiredLevel)
		{
			// Empty bodies are dropped before the stack is touched, so they neither open nor close
			// lists.
			if (!body.IsEmpty())
			{

				AddItem (body, style, desiredLevel, 0, Type.GetType("OfficeExportWizardAddin.UnOrderedList, OfficeDocument"));
			}
		}

		public void AddItemNumbered (OfficePart body, TextStyle style, int desiredLevel, int num)
		{
			if (!body.IsEmpty())
			{

				AddItem (body, style, desiredLevel, num, Type.GetType("OfficeExportWizardAddin.OrderedList, OfficeDocument"));
			}
		}
	}
}
