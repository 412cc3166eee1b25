/*
 * Holds a player's cards as an ArrayList built from the "cards" int array. Pack returns an empty
 * SFSObject.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CPlayerReconnectDataS : SerializableSFSType, IQWebGLWrapper
	{
		public ArrayList cards;

		public CPlayerReconnectDataS()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{
			// Starting from an empty list means a missing "cards" key gives zero cards instead of
			// null. The list is replaced, not appended to, on every call.
			this.cards			= new ArrayList();
			if(p_data.GetIntArray("cards")!=null)
			{
				this.cards			= Util.GetArrayListFromArray(p_data.GetIntArray("cards"));
			}
		}
	}
}
