/*
 * Request holder with a room_id field and a static command name, without Pack or Unpack.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataRoomSpectate : SerializableSFSType
	{
		public static string COMMAND_NAME = "REQ_ROOM_SPECTATE";

		public int room_id;

		public CReqdataRoomSpectate()
		{
		}
	}
}
