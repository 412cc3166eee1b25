/*
 * Request holder with a screen_index field and a static command name. It declares no Pack or
 * Unpack.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataSwitchStatus : SerializableSFSType
	{
		public static string COMMAND_NAME = "REQ_SWITCH_STATUS";

		public int screen_index;

		public CReqdataSwitchStatus()
		{
		}
	}
}
