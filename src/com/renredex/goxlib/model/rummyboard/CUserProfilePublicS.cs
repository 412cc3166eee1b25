/*
 * Public profile of a user as read from server data: identity strings, money and credit counters,
 * game counts, level, a shop icon, points and five lists. Unpack returns at once on null input and
 * leaves every field at its current value. This lets CMessageSessionStart and CPlayerS unpack an
 * absent profile without throwing. Otherwise each field is overwritten, and Pack returns an empty
 * SFSObject.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CUserProfilePublicS : SerializableSFSType, IQWebGLWrapper
	{
		public int uid;
		public string username;
		public string avatar;
		public long money;
		public string inserted;

		public long credit;
		public long record_credit;

		public int games;
		public int wins;

		public int exp_level;

		public string shop_icon;		

		public long points;

		/// <summary>
		/// Achievements, recent_achievements and recent_gifts hold strings, while shop_inventory
		/// and shop_garbage hold ints, so readers must cast entries differently.
		/// </summary>
		public ArrayList achievements;
		public ArrayList shop_inventory;
		public ArrayList shop_garbage;

		public ArrayList recent_achievements;
		public ArrayList recent_gifts;

		public CUserProfilePublicS()
		{
		}
		
		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();
			
			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{
			// On a fresh instance, a missing nested object yields defaults: 0 for numbers, false
			// for flags and null for strings and lists.
			if(p_data==null) return;

			this.uid			= p_data.GetInt("uid");
			this.username		= p_data.GetUtfString("username");
			this.avatar			= p_data.GetUtfString("avatar");
			this.money			= p_data.GetInt("money");
			this.inserted		= p_data.GetUtfString("inserted");
			this.credit			= p_data.GetInt("credit");
			this.record_credit	= p_data.GetInt("record_credit");
			this.games			= p_data.GetInt("games");
			this.wins			= p_data.GetInt("wins");

			this.exp_level		= p_data.GetInt("exp_level");

			this.shop_icon		= p_data.GetUtfString("shop_icon");

			// points is read with GetLong, so the payload must store it as a long.
			this.points			= p_data.GetLong("points");

			// The three string lists come from GetUtfStringArray and the two shop lists from
			// GetIntArray. All five go through Util.GetArrayListFromArray.
			this.achievements			= Util.GetArrayListFromArray(p_data.GetUtfStringArray("achievements"));
			this.shop_inventory			= Util.GetArrayListFromArray(p_data.GetIntArray("shop_inventory"));
			this.shop_garbage			= Util.GetArrayListFromArray(p_data.GetIntArray("shop_garbage"));

			// These two lists are assigned without the this prefix but refer to the same instance
			// fields.
			recent_achievements	= Util.GetArrayListFromArray(p_data.GetUtfStringArray("recent_achievements"));
			recent_gifts		= Util.GetArrayListFromArray(p_data.GetUtfStringArray("recent_gifts"));
		}
	}
}
