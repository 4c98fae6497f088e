using System;
using System.Text.RegularExpressions;
using System.Data;
using System.Xml.Serialization;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// A chart's data as a grid: Categories head the columns, and each Series is a row with its own
	/// label and one item per category.
	/// </summary>
	public class Chart : Image
	{
		private string _caption="";
		private string _summary="";

		public DataItemCollection Categories = new DataItemCollection();
		public SeriesCollection Serieses = new SeriesCollection();
		
		public Chart()
			:this (null)
		{
		}

		public Chart(OfficeComponent parent)
			:this ("", "", 0, 0, parent)
		{
		}

		// shape System.Data form of charting data
		// create a chart of 2 series of 3 categories:
		// 
		//      Category1 Category2 Category3
		// Series1
		//	Series2
		public Chart(string caption, string summary, int numSeries, int numCategories, OfficeComponent parent)
			:base(parent )
		{
			Caption = caption;
			Summary = summary;
			Categories = new DataItemCollection("Category", numCategories, true );
			Serieses = new SeriesCollection();
			
			// onto make series, start it with an series-label item
			for ( int i = 0; i < numSeries; i++)
			{
				StringDataItem sdi = new StringDataItem("Series Name");
				sdi.IsHeader = true;

				// for each series create an equal number of data items to category items specified
				Series s = new Series( sdi, 0 );
				// Each series gets exactly numCategories empty items, so every row lines up with
				// the category columns.
				for ( int j = 0; j < numCategories; j++ )
				{
					s.DataItems.Add( new StringDataItem("") );
				}
				Serieses.Add( s );
			}

		}

		// Row1: Type1 Type2 Type3 Type4 Type5 (categories row)
		// Row2: Jan 2  3 4 5 (series1)
		// Row3: Feb 32 2 3 4
		// Row4: Mar 4 5 3 342
		public Chart(OfficeComponent parent,
					string TextChart )
			:base(parent )
		{
			// Regexp to match line beginning w/ Row, Item, Header or Abbr
			string[] keywords = { "Row[0-9]+:", "Item[0-9]+:",
				 "Header[0-9]+:", "Abbr[0-9]+:"  };
			// Builds "(Row[0-9]+:|Item[0-9]+:|Header[0-9]+:|Abbr[0-9]+:)". The parentheses make it
			// a capture group, so Split below keeps each keyword as its own token.
			string keypat = "(";
			keypat += keywords[0];
			for (int i = 1; i < keywords.Length; i++)
			{
				keypat = keypat + "|" + keywords[i];
			}
			keypat += ")";

			Regex keywordRe = new Regex(keypat);

			Series s = null;;
			Serieses = new SeriesCollection();
			bool isCategoriesRow = false;
			int i_item = 0; // go from left to right
			DataItem key = null;
			DataItem di = null;
			// Got the regexp
			// So split the copied Text Chart 
			// make up the Chart object
			string[] rsp = keywordRe.Split( TextChart==null?"":TextChart );
			for( int i = 0; i < rsp.Length; i++ )
			{
				string token = rsp[i].Trim();
				if ( token.StartsWith("Row") )
				{
					// Only Row1 starts the categories row; every other Row number starts a new
					// series.
					if ( token.IndexOf("Row1:") >= 0 ) // new chart
					{
						Categories=new DataItemCollection();
						isCategoriesRow = true;
					}
					else
					{
						if ( s != null) // save old series if nec
							Serieses.Add (s);
						s = new Series();
						isCategoriesRow = false;
					}
					i_item = 0; // reset: going on to new row
				}
					// these next two cases must occur in the format "header1: ***" ,with me ":" and space included in the re match
				else if ( token.StartsWith("Header") ) 
				{

					// Split always leaves a text token after a keyword, even a trailing empty one,
					// so ++i stays in range and takes the value.
					di = new StringDataItem(rsp[++i].Trim()); // row label
					di.IsHeader = true;
					di.abbr = "";
					if ( isCategoriesRow )
					{	
						Categories.Add( di );
					}
					else
					{
						s.Label = di;
						key = di;
					}
				}
				else if ( token.StartsWith("Item") ) 
				{
					di = new StringDataItem(rsp[++i].Trim()); // row label
					// Links the cell to its column and row headers by id. Items therefore need the
					// categories row and this row's Header before them.
					di.headers += " " + Categories[i_item].id + " " + key.id;
					s.DataItems.Add (di);
					i_item++;
				}
				else if ( token.StartsWith("Abbr") ) 
				{
					// An abbreviation belongs to the most recent Header or Item.
					di.abbr = rsp[++i].Trim(); // row label
				}


			}
			// The last series has no following Row token to save it.
			if ( s != null) // save old series if nec
				Serieses.Add (s);

		}

		/// <summary>
		/// Writes the format the text constructor reads. Only the keywords count there, not their
		/// numbers, so items numbered from 0 and headers from 1 read back the same.
		/// </summary>
		public string ToWebText()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			int i_item=0;
			int i_row=0;


			if ( Categories != null && Categories.Count > 0 )
			{
				sb.Append( "Row" + (++i_row).ToString() + ":\r\n");
				foreach ( DataItem di in Categories )
				{
					sb.Append( "Header" + (++i_item).ToString() + ": " + di.ToString() + " ");
					if( di.abbr != null && di.abbr.Trim().Length>0)
					{
						sb.Append( "Abbr" + i_item + ": " + di.abbr + " ");
					}
				}
				sb.Append("\r\n");
			}

			foreach( Series s in Serieses )
			{
				sb.Append( "Row" + (++i_row).ToString() + ":\r\n");
				i_item=0;

				sb.Append( "Header1: " + s.Label.ToString() + " ");
				if( s.Label.abbr != null && s.Label.abbr.Trim().Length>0)
				{
					sb.Append( "Abbr1: " + s.Label.abbr + " ");
				}

				foreach (DataItem di in s.DataItems )
				{
					sb.Append("Item" + (i_item++).ToString() + ": " + di.ToString() + " ");
				}

				sb.Append("\r\n");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Empty only when caption, summary and every category and series are empty; Caption and
		/// Summary must not be null.
		/// </summary>
		public override bool IsEmpty()
		{
			if ( Caption.Trim().Length > 0 )
				return false;

			if ( Summary.Trim().Length > 0 )
				return false;

			foreach ( DataItem category in Categories )
				if ( !category.IsEmpty() )
					return false;
						
			foreach ( Series series in Serieses )
				if ( !series.IsEmpty() )
					return false;

			return true;
		}

		

		// return a pure .Net data representation of a chart
		// chart.Caption becomes .Net DataTable.TableName
		// row0 entries: first label is "Series Name", next labels are item guids
		// rowN entries: first label is this series label, rest are the DataItems
		//       
		//      DataSet   Category1 Category2 Category3
		//      Series1 
		//	    Series2
		//
		// eg .Net :   Series1 Category1 Category2 Category3
		//             Series2 val1      val2      val3
		//             Series3 val11     val22       val33
		public DataTable ToDataTable()
		{
			// Example: 2 series of 3 categories give 4 columns and 3 rows. Row 0 holds category
			// labels with column 0 unset. Every series needs at least CategoryCount items.
			DataTable dt = new DataTable( Caption );
			dt.Columns.Add( new DataColumn("Series Name", System.Type.GetType("System.String")) );
			
			for ( int i = 0; i < CategoryCount; i++ )
			{
				dt.Columns.Add( new DataColumn("Category " + i.ToString(), System.Type.GetType("System.String")) );
			}

			DataRow dr = null;
			dt.Rows.Add( dr = dt.NewRow() );

			for ( int i_item = 0; i_item < CategoryCount; i_item++ )
			{
                dr[i_item + 1] = Categories[i_item].ToString();
			}
			
			for ( int i_row=0; i_row < SeriesCount; i_row++ )
			{
				dt.Rows.Add( dr = dt.NewRow() );

				dr[0] = Serieses[i_row].Label.ToString();

				for ( int i_item = 0; i_item < CategoryCount; i_item++ )
				{
					dr[i_item + 1] = Serieses[i_row].DataItems[i_item].ToString();
				}
			}
			return dt;
		}

		// fill in the ChartModel from the .Net DataTable representation
		public void LoadDataFromDataTable( DataTable dt )
		{
			// Reverse of ToDataTable; dt needs at least one row for the categories. Abbreviations
			// are not in the table, so they are copied by position from the old categories and
			// series, or "" past their ends.
			Caption = dt.TableName;
			int i;
            
            DataItemCollection oldCategories = Categories;
            Categories = new DataItemCollection();
			
			// first make categories
			for ( i=1;i<dt.Columns.Count;i++)
			{
				StringDataItem di = new StringDataItem( dt.Rows[0][i].ToString() ) ;
				di.IsHeader = true;
                di.abbr = i - 1 < oldCategories.Count ? oldCategories[i - 1].abbr : "";

				Categories.Add( di );
			}
			// hopefully directly translate the column headers into categories

            SeriesCollection oldSeries = Serieses;
            Serieses = new SeriesCollection();

			// next make the rest of the series
			for ( i=1; i<dt.Rows.Count; i++)
			{
                // start a list of DataItems with the header

                StringDataItem headerdi = new StringDataItem(dt.Rows[i][0].ToString());
                headerdi.IsHeader = true;
                headerdi.abbr = i - 1 < oldSeries.Count ? oldSeries[i - 1].Label.abbr : "";
                Series s = new Series(headerdi, 0);

                // the rest of the items are data
				for ( int j=1; j<dt.Columns.Count; j++)
				{
				    DataItem di = new StringDataItem( dt.Rows[i][j].ToString() );
                    di.headers += " " + Categories[j-1].id + " " + headerdi.id;
                    di.abbr = i - 1 < oldSeries.Count && j - 1 < oldSeries[i - 1].DataItems.Count ? oldSeries[i - 1].DataItems[j - 1].abbr : "";
                    
                    s.DataItems.Add(di);

                }
                Serieses.Add(s);
            }
        }


		public string Caption
		{
			get
			{
				return _caption;
			}
			set
			{
				_caption = value;
			}
		}

		[XmlAttribute]
		public string Summary
		{
			get
			{
				return _summary;
			}
			set
			{
				_summary = value;
			}
		}

		public int CategoryCount
		{
			get
			{
				return Categories.Count;
			}
			set
			{
				// Setting the current count changes nothing; otherwise categories and every series
				// are rebuilt to the new count.
				if ( value != CategoryCount )
				{
					// if new number of categories is different, change the collection of Categories in this chart
					Categories = new DataItemCollection("Category", Categories, value, true );
					// also begin to remodel each of the Series up to the new number of Categories
					for ( int i = 0; i < SeriesCount; i++ )
					{
						Serieses[i] = new Series( Serieses[i], value );
					}
				}
			}
		}

		public int SeriesCount
		{
			get
			{
				return Serieses.Count;
			}
			set
			{
                // Setting the current count leaves the series untouched.
                if (value != SeriesCount)
                {
                    Serieses = new SeriesCollection(Serieses, value, CategoryCount);
                }
			}
		}

	}
}
