/*
 * Typed list of OfficeParts over CollectionBase; the indexer is read-only, and GetArrayList
 * returns the live inner list.
 */
using System.Collections;

namespace OfficeExportWizardAddin
{
	public class OfficePartCollection : CollectionBase
	{
		public OfficePartCollection(): base() 
		{
		}

		public int Add( OfficePart newOfficePart )
		{
			return List.Add( newOfficePart );
		}

		public OfficePart this[int index]
		{
			get
			{
				return (OfficePart)List[index];
			}
		}

        public ArrayList GetArrayList()
        {
            return InnerList;
        }
	}
}
