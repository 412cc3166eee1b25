/*
 * Decodes the session-start payload into one object: scalar values and flags, the private and
 * public profiles, room-list settings and six object lists. Unpack runs top to bottom. It gives
 * each list a fresh ArrayList and adds one newly unpacked model object per SFSArray row: CItemS
 * for the shop, CCollectibleS for the collection and CLeaderS for the four leaderboards. If a
 * nested Unpack throws, the method stops there and later fields keep their old values. Pack
 * returns an empty SFSObject.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

using com.renredex.goxlib.model.rummymeld;

namespace com.renredex.goxlib.messages.rummymeld
{
	public class CMessageSessionStart : SerializableSFSType, IQWebGLWrapper
	{
		public const string COMMAND_NAME = "MSG_SESSION";

		public string version;
		public bool flag_new_user;
		public long daily_bonus_value;
		public bool flag_daily_bonus;
		public CUserProfilePrivateS profile_private;
		public CUserProfilePublicS profile_public;
		public int roomlist_tax_multiplier;
		public int roomlist_families;
		public ArrayList roomlist_stakes;
		public ArrayList game_shop;
		public ArrayList game_collection;
		public ArrayList leaderboards_general;
		public ArrayList leaderboards_monthly;
		public ArrayList leaderboards_monthly_me;
		public ArrayList leaderboards_general_me;

		public CMessageSessionStart()
		{
		}
		
		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();
			
			return l_return;
		}

		/// <summary>
		/// Fields are assigned in payload-key order. Profiles come before the lists, so a failure
		/// in a profile leaves every list field unchanged.
		/// </summary>
		public void Unpack(ISFSObject p_data)
		{
			this.version				= p_data.GetUtfString("version");
			this.flag_new_user			= p_data.GetBool("flag_new_user");
			this.daily_bonus_value		= p_data.GetLong("daily_bonus_value");
			this.flag_daily_bonus		= p_data.GetBool("flag_daily_bonus");

			// CUserProfilePrivateS.Unpack has no null guard, so "profile_private" must be present.
			this.profile_private		= new CUserProfilePrivateS();
			this.profile_private.Unpack(p_data.GetSFSObject("profile_private"));

			// CUserProfilePublicS.Unpack returns early on null. A missing "profile_public"
			// therefore gives a profile with default fields instead of an exception.
			this.profile_public			= new CUserProfilePublicS();
			this.profile_public.Unpack(p_data.GetSFSObject("profile_public"));

			this.roomlist_tax_multiplier	= p_data.GetInt("roomlist_tax_multiplier");
			this.roomlist_families			= p_data.GetInt("roomlist_families");

			// The stakes arrive as an int array, so roomlist_stakes holds int values.
			this.roomlist_stakes		= Util.GetArrayListFromArray(p_data.GetIntArray("roomlist_stakes"));

			// Each list is replaced rather than appended to, so calling Unpack twice does not
			// duplicate rows. For example, two "game_shop" rows give an ArrayList of two CItemS in
			// payload order.
			this.game_shop				= new ArrayList();
			// The foreach casts every element of the array to ISFSObject. The "game_shop" key must
			// therefore exist and contain only objects.
			foreach(ISFSObject l_row in p_data.GetSFSArray("game_shop"))
			{
				CItemS l_shop_item		= new CItemS();
				l_shop_item.Unpack(l_row);
				this.game_shop.Add(l_shop_item);
			}
			this.game_collection		= new ArrayList();
			foreach(ISFSObject l_row in p_data.GetSFSArray("game_collection"))
			{
				CCollectibleS l_collectible		= new CCollectibleS();
				l_collectible.Unpack(l_row);
				this.game_collection.Add(l_collectible);
			}

			// The four leaderboard blocks share one shape: each row becomes a CLeaderS. They
			// differ only in the key they read and the field they fill.
			this.leaderboards_general		= new ArrayList();
			foreach(ISFSObject l_row in p_data.GetSFSArray("leaderboards_general"))
			{
				CLeaderS l_leader		= new CLeaderS();
				l_leader.Unpack(l_row);
				this.leaderboards_general.Add(l_leader);
			}

			this.leaderboards_monthly		= new ArrayList();
			foreach(ISFSObject l_row in p_data.GetSFSArray("leaderboards_monthly"))
			{
				CLeaderS l_leader		= new CLeaderS();
				l_leader.Unpack(l_row);
				this.leaderboards_monthly.Add(l_leader);
			}

			// The "_me" boards are lists like the others, so they can hold any number of rows,
			// including zero.
			this.leaderboards_monthly_me		= new ArrayList();
			foreach(ISFSObject l_row in p_data.GetSFSArray("leaderboards_monthly_me"))
			{
				CLeaderS l_leader		= new CLeaderS();
				l_leader.Unpack(l_row);
				this.leaderboards_monthly_me.Add(l_leader);
			}

			this.leaderboards_general_me		= new ArrayList();
			foreach(ISFSObject l_row in p_data.GetSFSArray("leaderboards_general_me"))
			{
				CLeaderS l_leader		= new CLeaderS();
				l_leader.Unpack(l_row);
				this.leaderboards_general_me.Add(l_leader);
			}
		}
	}
}
