/*
 * Field-less request holder with only a static command name. It declares no Pack or Unpack.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataIngameTrumpUndo : SerializableSFSType
	{
		public static string COMMAND_NAME = "REQ_INGAME_TRUMP_UNDO";

		public CReqdataIngameTrumpUndo()
		{
		}
	}
}
