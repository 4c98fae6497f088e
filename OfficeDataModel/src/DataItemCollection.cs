using System.Collections;

namespace OfficeExportWizardAddin
{
	/// <summary>
	/// Summary description for DataItemCollection.
	/// </summary>
	// grammar:  "Table" has a string that references an index in some other collection that this collection is a part of
	//           here, that other collection is another DataItemCollection instance
	//           so this instance has to guarantee, when adding items, that the resulting collection will have the same
	//           index mapings for all instances of DataItemCollection


	public class DataItemCollection : ArrayList
	{
		/// <summary>
		/// Empty list; the capacity constructors below pre-fill every slot instead.
		/// </summary>
		public DataItemCollection() : base() {}
		
		public DataItemCollection( object defaultVal, int capacity, bool isHeader ) : 
			this( defaultVal, (DataItemCollection)null , capacity, isHeader )
		{
		}

		/// <summary>
		/// Copies the first min(old.Count, capacity) items by reference and pads the rest with
		/// defaults. Example: old has 3 items, capacity 5 gives 3 shared items plus 2 new defaults;
		/// capacity 2 drops the third.
		/// </summary>
		public DataItemCollection( object defaultVal, DataItemCollection oldCollection, int capacity, bool isHeader ):  base(capacity)
		{
            // A null old collection counts as empty, so every slot gets a default.
            int oldSize = oldCollection == null ? 0 : oldCollection.Count;
			//   initializes a size capacity list of DataItems:
			for ( int i = 0; i < capacity; i++ )
			{
				DataItem newDataItem = null;
				if ( i < oldSize )
				{
					newDataItem = oldCollection[i];
				}
				else // we are at the top-right area of matrix; need to cram in some default data
				{
					newDataItem = DataItem.DataItemFactory( defaultVal, isHeader );
				}
				Add( newDataItem );
				
			}

		}

		/// <summary>
		/// This overloads, not overrides, ArrayList.Add(object). Non-DataItem objects added through
		/// the base type make the indexer throw InvalidCastException.
		/// </summary>
		public int Add( DataItem newDataItem )
		{
			return base.Add (newDataItem);
		}

		// override this so I dont have to (DataItem) everything
		public new DataItem this[int index]
		{
			get
			{
				return (DataItem)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

	
	}
}
