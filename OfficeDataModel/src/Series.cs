/*
 * One chart row: a header label followed by data cells, one per category. Every path that sets the
 * label marks it as a header.
 */
namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Summary description for Series.
	/// </summary>
	public class Series
	{
		private DataItem _label = new StringDataItem("");
		
		public DataItemCollection DataItems = new DataItemCollection();

		public Series()
		{
			Label = new StringDataItem("");
			Label.IsHeader = true;

			DataItems = new DataItemCollection();
		}

		public Series( DataItem label, int capacity  ) 
		{
			Label = label;
			Label.IsHeader = true;

			DataItems = new DataItemCollection("", capacity, false );
		}

		public Series( Series oldSeries, int capacity ) 
		{
			Label = oldSeries.Label;
			Label.IsHeader = true;

			// Keeps the old series' cell objects up to capacity and pads with empty strings; for
			// example, 2 cells resized to 4 gives the 2 originals plus 2 blank ones.
			DataItems = new DataItemCollection("", oldSeries.DataItems, capacity, false );
		}


		public bool IsEmpty()
		{
			if ( ! Label.IsEmpty() )
				return false;

			foreach ( DataItem dataitem in DataItems)
				if ( !dataitem.IsEmpty() )
					return false;
    
			return true;
		}

		public DataItem Label
		{
			get
			{
				return _label;
			}
			set
			{
				_label = value;
				_label.IsHeader = true;
			}
		}

	}
}
