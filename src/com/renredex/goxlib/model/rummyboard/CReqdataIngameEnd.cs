/*
 * Request holder with a card_formations list and a static command name. It declares no Pack or
 * Unpack.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataIngameEnd : SerializableSFSType
	{
		public static string COMMAND_NAME = "REQ_INGAME_END";

		public ArrayList card_formations;

		public CReqdataIngameEnd()
		{
		}
	}
}
