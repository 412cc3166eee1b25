/*
 * Request under REQ_INGAME_REFUSE with no payload. Pack returns a new SFSObject with no keys, and
 * Unpack is empty.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CReqdataIngameRefuse: SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_INGAME_REFUSE";

		
		public CReqdataIngameRefuse()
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
