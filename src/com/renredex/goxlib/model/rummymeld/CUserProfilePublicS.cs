/*
 * A player's public profile as read from a server SFSObject: identity, money and credit, game and
 * win counts, level, points, country and five lists. Unpack reads the scalar values by keys named
 * like the fields. It then turns the string arrays (achievements, recent_achievements,
 * recent_gifts) and the int arrays (shop_inventory, shop_garbage) into ArrayLists through Util.
 * CPlayerS builds one of these on each of its own Unpack calls.
 */
using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using UnityEngine;

namespace com.renredex.goxlib.model.rummymeld
{
    public class CUserProfilePublicS : SerializableSFSType, IQWebGLWrapper
    {
		/// <summary>
		/// uid is an int here but a string in CLeaderS.
		/// </summary>
		public int uid = 0;
        public string username;
		public string avatar;
		public long money = 0;
		public string inserted;
		public long credit = 0;
		public long record_credit = 0;
		public int games = 0;
		public int wins = 0;
		public int exp_level;
		public string shop_icon;
		public long points = 0;
		public string country;

		/// <summary>
		/// The five lists stay null until Unpack runs with a non-null object.
		/// </summary>
		public ArrayList achievements = null;
		public ArrayList shop_inventory = null;
		public ArrayList shop_garbage = null;
		public ArrayList recent_achievements = null;
		public ArrayList recent_gifts = null;

		public CUserProfilePublicS()
        {
            
        }

        public SFSObject Pack()
        {
            SFSObject sfs = new SFSObject ();

            return sfs;
        }

        public void Unpack(ISFSObject p_data)
		{
			// On null input Unpack returns at once, so a fresh instance keeps its zero and null
			// defaults.
			if (p_data == null) {
							return;
			}

			uid = p_data.GetInt ("uid");
			username = p_data.GetUtfString ("username");
			avatar = p_data.GetUtfString ("avatar");
			money = p_data.GetLong ("money");
			inserted = p_data.GetUtfString ("inserted");
			credit = p_data.GetLong ("credit");
			record_credit = p_data.GetLong ("record_credit");
			games = p_data.GetInt ("games");
			wins = p_data.GetInt ("wins");
			exp_level = p_data.GetInt ("exp_level");
			shop_icon = p_data.GetUtfString ("shop_icon");
			points = p_data.GetLong ("points");

			country = p_data.GetUtfString ("country");

			achievements = Util.GetArrayListFromArray(p_data.GetUtfStringArray("achievements"));
			shop_inventory = Util.GetArrayListFromArray(p_data.GetIntArray("shop_inventory"));
			shop_garbage = Util.GetArrayListFromArray(p_data.GetIntArray("shop_garbage"));
			recent_achievements = Util.GetArrayListFromArray(p_data.GetUtfStringArray("recent_achievements"));
			recent_gifts = Util.GetArrayListFromArray(p_data.GetUtfStringArray("recent_gifts"));

        }
    }
}
