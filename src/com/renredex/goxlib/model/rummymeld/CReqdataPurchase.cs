/*
 * Purchase request whose COMMAND_NAME is a public static field. Pack returns a new SFSObject with
 * no keys, and Unpack does nothing.
 */
using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CReqdataPurchase: SerializableSFSType, IQWebGLWrapper
	{

		public static string COMMAND_NAME = "REQ_PURCHASE";

		public int item_id;
		public ArrayList uids;

		public CReqdataPurchase()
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
