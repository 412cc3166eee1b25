/*
 * Reads a source index, a list of target indexes and an item. The int array is turned into an
 * ArrayList through Util. Unpack always builds a new CItemS, and Pack returns an empty SFSObject.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

using com.renredex.goxlib.model.rummymeld;

namespace com.renredex.goxlib.messages.rummymeld
{
	public class CMessagePurchaseSee : SerializableSFSType, IQWebGLWrapper
	{
		public const string COMMAND_NAME = "MSG_PURCHASE_SEE";

		public int source_index;
		public ArrayList target_indexes;
		public CItemS item;

		public CMessagePurchaseSee()
		{
		}
		
		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{
			this.source_index	= p_data.GetInt("source_index");
			this.target_indexes	= Util.GetArrayListFromArray(p_data.GetIntArray("target_indexes"));

			// This path has no presence check, unlike CMessagePurchaseDo. The payload must contain
			// "item", because CItemS.Unpack calls GetInt on whatever it receives.
			this.item			= new CItemS();
			this.item.Unpack(p_data.GetSFSObject("item"));
		}
	}
}
