using System;
using System.Collections;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// A version of the published document: its stylesheet and the folder its pages go in.
	/// </summary>
	public class OutputFormat
	{
		private string _name;
		private string _displayName;
		private Transforms _stylesheet;
		private string _formatDirectory;
		private bool _hasIndex;
		/// <summary>
		/// Each format starts with its own empty list; nothing here fills it.
		/// </summary>
		private OutputFormatCollection _otherOutputFormats = new OutputFormatCollection();

		public OutputFormat(string name, string displayName, Transforms stylesheet, string formatDirectory, bool hasIndex)
		{
			_name = name;
			_displayName = displayName;
			_stylesheet = stylesheet;
			_formatDirectory = formatDirectory;
			_hasIndex = hasIndex;
		}

		public string Name
		{
			get { return _name; }
		}

		public string DisplayName
		{
			get { return _displayName; }
		}

		public Transforms Stylesheet
		{
			get { return _stylesheet; }
		}

		public string FormatDirectory
		{
			get { return _formatDirectory; }
		}

		/// <summary>True when the format has an index page and a page per slide, sheet or section.</summary>
		public bool HasIndex
		{
			get { return _hasIndex; }
		}

		/// <summary>The other versions its pages link to.</summary>
		public OutputFormatCollection OtherOutputFormats
		{
			get { return _otherOutputFormats; }
		}
	}

	/// <summary>
	/// Slides as pictures of one size.
	/// </summary>
	public class GraphicOutputFormat : OutputFormat
	{
		private int _width;
		private int _height;
		/// <summary>
		/// Null at either end of the resolution chain.
		/// </summary>
		private GraphicOutputFormat _lowerResolutionGraphicOutputFormat = null;
		private GraphicOutputFormat _higherResolutionGraphicOutputFormat = null;

		public GraphicOutputFormat(string name, Transforms stylesheet, string formatDirectory, int width, int height)
			: base(name, name, stylesheet, formatDirectory, true)
		{
			_width = width;
			_height = height;
		}

		public int Width
		{
			get { return _width; }
		}

		public int Height
		{
			get { return _height; }
		}

		public GraphicOutputFormat LowerResolutionGraphicOutputFormat
		{
			get { return _lowerResolutionGraphicOutputFormat; }
			set { _lowerResolutionGraphicOutputFormat = value; }
		}

		public GraphicOutputFormat HigherResolutionGraphicOutputFormat
		{
			get { return _higherResolutionGraphicOutputFormat; }
			set { _higherResolutionGraphicOutputFormat = value; }
		}
	}

	/// <summary>
	/// Output formats in the order added, found by name.
	/// </summary>
	public class OutputFormatCollection : IEnumerable
	{
		private ArrayList _formats = new ArrayList();

		public void Add(OutputFormat format)
		{
			// Names are not checked for duplicates; the name indexer finds the first one added.
			_formats.Add(format);
		}

		public void Clear()
		{
			_formats.Clear();
		}

		public int Count
		{
			get { return _formats.Count; }
		}

		/// <summary>The format of that name, or null.</summary>
		public OutputFormat this[string name]
		{
			get
			{
				// A linear search with a case-sensitive compare; a name not found gives null, not
				// an exception.
				foreach (OutputFormat format in _formats)
					if (format.Name == name)
						return format;
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _formats.GetEnumerator();
		}
	}
}
