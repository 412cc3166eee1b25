/*
 * Item-select request whose COMMAND_NAME is a public static field. Pack returns a new SFSObject
 * with no keys, and Unpack does nothing.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CReqdataItemSelect: SerializableSFSType, IQWebGLWrapper
	{
			
		public static string COMMAND_NAME = "REQ_ITEM_SELECT";
		public int item_index;
		
		public CReqdataItemSelect()
		{
		}

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();

			return sfs;
		}

		public void Unpack(ISFSObject p_data)
		{
		 
		}
	}
}
