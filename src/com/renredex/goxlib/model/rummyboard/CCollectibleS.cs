/*
 * Collectible entry read from server data: an int id and small and big icon strings. Pack returns
 * an empty SFSObject. CMessageSessionStart creates one for each "game_collection" row.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CCollectibleS : SerializableSFSType, IQWebGLWrapper
	{
		public int id;
		public string icon_small;
		public string icon_big;

		public CCollectibleS()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		/// <summary>
		/// There is no null guard, so p_data must be non-null.
		/// </summary>
		public void Unpack(ISFSObject p_data)
		{
			this.id				= p_data.GetInt("id");
			this.icon_small		= p_data.GetUtfString("icon_small");
			this.icon_big		= p_data.GetUtfString("icon_big");
		}
	}
}
