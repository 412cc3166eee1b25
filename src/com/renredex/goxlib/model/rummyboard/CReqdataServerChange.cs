/*
 * Request holder with a server_id field and a static command name. It declares no Pack or Unpack.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataServerChange : SerializableSFSType
	{
		public static string COMMAND_NAME = "REQ_SERVER_CHANGE";

		public int server_id;

		public CReqdataServerChange()
		{
		}
	}
}
