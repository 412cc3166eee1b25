/*
 * Request carrying a room id. Pack writes room_id under the "room_id" key into a new SFSObject,
 * and Unpack reads nothing.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataRoomJoin : SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_ROOM_JOIN";

		public int room_id;

		public CReqdataRoomJoin()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();
			l_return.PutInt("room_id",this.room_id);
			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{

		}
	}
}
