/*
 * Room-exit request with no payload. Pack returns a new SFSObject with no keys, and Unpack is
 * empty.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CReqdataRoomExit: SerializableSFSType, IQWebGLWrapper
	{

		public static string COMMAND_NAME = "REQ_ROOM_EXIT";


		public CReqdataRoomExit()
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
