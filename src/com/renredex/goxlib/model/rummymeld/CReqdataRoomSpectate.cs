/*
 * Spectate request. Pack writes room_id under the same "room_id" key that CReqdataRoomJoin uses,
 * so only the command string tells the two apart. Unpack is empty.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
    public class CReqdataRoomSpectate:SerializableSFSType, IQWebGLWrapper
    {
        public static string COMMAND_NAME = "REQ_ROOM_SPECTATE";

		public int room_id;
		
        public CReqdataRoomSpectate()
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
