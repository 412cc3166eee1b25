/*
 * Ping request with no payload. Pack returns a new SFSObject with no keys, and Unpack reads
 * nothing.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CReqdataPing: SerializableSFSType, IQWebGLWrapper
	{

		public static string COMMAND_NAME = "REQ_PING";

		
		public CReqdataPing()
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
