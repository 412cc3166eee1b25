/*
 * Request under REQ_INGAME_TRUMP_GET with no payload. Pack returns a new SFSObject with no keys,
 * and Unpack is empty.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CReqdataIngameTrumpGet: SerializableSFSType, IQWebGLWrapper
	{

		public static string COMMAND_NAME = "REQ_INGAME_TRUMP_GET";

		
		public CReqdataIngameTrumpGet()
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
