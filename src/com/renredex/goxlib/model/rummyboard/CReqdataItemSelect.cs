/*
 * Request holder with an item_index field and a static command name. It declares no Pack or
 * Unpack.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataItemSelect : SerializableSFSType
	{
		public static string COMMAND_NAME = "REQ_ITEM_SELECT";

		public int item_index;

		public CReqdataItemSelect()
		{
		}
	}
}
