/*
 * Shop item read from server data: id, permanent, gox, cash and category as ints, plus small and
 * big icon strings. Unpack overwrites all seven fields, and Pack returns an empty SFSObject.
 * CMessageSessionStart, CMessagePurchaseDo and CMessagePurchaseSee each create a CItemS and unpack
 * a nested object into it.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CItemS : SerializableSFSType, IQWebGLWrapper
	{
		public int id;
		public string icon_small;
		public string icon_big;
		public int permanent;
		public int gox;
		public int cash;
		public int category;

		public CItemS()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		/// <summary>
		/// There is no null guard: p_data must be non-null, or the first GetInt throws
		/// NullReferenceException.
		/// </summary>
		public void Unpack(ISFSObject p_data)
		{
			this.id				= p_data.GetInt("id");
			this.permanent		= p_data.GetInt("permanent");
			this.gox			= p_data.GetInt("gox");
			this.cash			= p_data.GetInt("cash");
			this.category		= p_data.GetInt("category");
			
			this.icon_small		= p_data.GetUtfString("icon_small");
			this.icon_big		= p_data.GetUtfString("icon_big");
		}
	}
}
