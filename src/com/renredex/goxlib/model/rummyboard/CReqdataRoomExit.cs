/*
 * Field-less request holder: a static command name and no Pack or Unpack.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataRoomExit : SerializableSFSType
	{
		public static string COMMAND_NAME = "REQ_ROOM_EXIT";

		public CReqdataRoomExit()
		{
		}
	}
}
