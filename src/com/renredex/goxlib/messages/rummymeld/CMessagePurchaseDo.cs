/*
 * Reads the result of a purchase: money as a long, gox as an int and an optional nested item.
 * Unpack builds a CItemS only when "my_item" is present, and Pack returns an empty SFSObject.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

using com.renredex.goxlib.model.rummymeld;

namespace com.renredex.goxlib.messages.rummymeld
{
	public class CMessagePurchaseDo : SerializableSFSType, IQWebGLWrapper
	{
		public const string COMMAND_NAME = "MSG_PURCHASE_DO";

		public long money;
		public int gox;
		public CItemS my_item;

		public CMessagePurchaseDo()
		{
		}
		
		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{
			this.money				= p_data.GetLong("money");
			this.gox				= p_data.GetInt("gox");

			// If "my_item" is missing, my_item keeps its previous value (null on a fresh
			// instance). This guard matters because CItemS.Unpack reads keys without any null
			// check.
			if(p_data.GetSFSObject("my_item")!=null)
			{
				this.my_item			= new CItemS();
				this.my_item.Unpack(p_data.GetSFSObject("my_item"));
			}
		}
	}
}
