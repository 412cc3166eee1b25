/*
 * Request holding an item id and an ArrayList of uids. Pack returns null and Unpack does nothing.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataPurchase : SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_PURCHASE";

		public int item_id;
		public ArrayList uids;

		public CReqdataPurchase()
		{
		}

		public SFSObject Pack()
		{
			return null;
		}

		public void Unpack(ISFSObject p_data)
		{
		}
	}
}
