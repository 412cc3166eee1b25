/*
 * Room-join request. Pack puts room_id as an int under the "room_id" key, and Unpack leaves the
 * object unchanged.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CReqdataRoomJoin: SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_ROOM_JOIN";

		public int room_id;
		
		public CReqdataRoomJoin()
		{
		}

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();
			sfs.PutInt ("room_id", room_id);

			return sfs;
		}

		public void Unpack(ISFSObject p_data)
		{

		}
	}
}
