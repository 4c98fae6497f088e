using System.Collections;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Summary description for SeriesCollection.
	/// </summary>
	/// 

/*
  
   grammar:  "Chart" has series;  same rule as for DataItemCollection 

*/



	public class SeriesCollection : ArrayList
	{
		public SeriesCollection() : base() {}

		public SeriesCollection( int capacity, int itemsPerSeries ) : this( null, capacity, itemsPerSeries)
		{
		}

		/// <summary>
		/// Each kept series is rebuilt to itemsPerSeries items, so every series has the same
		/// length.
		/// </summary>
		public SeriesCollection( SeriesCollection oldCollection, int capacity, int itemsPerSeries ) : base( capacity )
		{
            int oldSize = oldCollection == null ? 0 : oldCollection.Count;
			//   initializes the series by
			for ( int i = 0; i < capacity; i++ )
			{
				Series newSeries = null;
				if ( i < oldSize )
				{
					newSeries = new Series( oldCollection[i], itemsPerSeries );
				}
				else // we are in the bottom conceptual part of the overall chart matrix: these Series are new
				{
					// Names use the zero-based index. Example: old has 2 series and capacity 4, so
					// the new ones are "Series 2" and "Series 3".
					StringDataItem sdi = new StringDataItem( "Series " + i.ToString() );
					sdi.IsHeader = true;
					newSeries = new Series( sdi, itemsPerSeries );
				}
				Add( newSeries );
			}

		}

		public int Add( Series newSeries )
		{
            return base.Add(newSeries);
		}
		
			// override this so I dont have to (Series) everything
		public new Series this[int index]
		{
			get
			{
				return (Series)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

	}
}
