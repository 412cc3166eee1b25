/*
 * One leaderboard row: spot, uid, a long rating, name and avatar, each read from its own key. Pack
 * returns an empty SFSObject.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CLeaderS : SerializableSFSType, IQWebGLWrapper
	{
		public int spot;
		/// <summary>
		/// uid is a string here, while QLoginResponseS and CUserProfilePublicS hold uid as an int.
		/// The two cannot be compared without conversion.
		/// </summary>
		public string uid;
		public long rating;
		public string name;
		public string avatar;

		public CLeaderS()
		{
		}
		
		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();
			
			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{
			this.spot			= p_data.GetInt("spot");

			this.uid			= p_data.GetUtfString("uid");
			this.rating			= p_data.GetLong("rating");

			this.name			= p_data.GetUtfString("name");
			this.avatar			= p_data.GetUtfString("avatar");
		}
	}
}
