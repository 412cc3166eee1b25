/*
 * Snapshot of table state read from one SFSObject. It holds nine int fields, the card_taken flag,
 * the long pot, and two int lists (winners and discard) built through Util.GetArrayListFromArray.
 * Unpack assigns every field on each call, grouped by value type rather than in declaration order.
 * Pack returns an empty SFSObject.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CGameDataS : SerializableSFSType, IQWebGLWrapper
	{
		public int game_state;
		public int seconds;
		public int turn;
		public bool card_taken;
		public long pot;
		public int trump;
		public int doubles_small;
		public int doubles_large;
		public ArrayList winners;
		public int current_card;
		public ArrayList discard;
		public int meld_trigger;
		public int closing_card;

		public CGameDataS()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		/// <summary>
		/// Every key is read unconditionally, so the payload must carry all thirteen with matching
		/// types.
		/// </summary>
		public void Unpack(ISFSObject p_data)
		{
			this.game_state			= p_data.GetInt("game_state");
			this.seconds			= p_data.GetInt("seconds");
			this.turn				= p_data.GetInt("turn");
			this.trump				= p_data.GetInt("trump");
			this.doubles_small		= p_data.GetInt("doubles_small");
			this.doubles_large		= p_data.GetInt("doubles_large");
			this.current_card		= p_data.GetInt("current_card");
			this.meld_trigger		= p_data.GetInt("meld_trigger");
			this.closing_card		= p_data.GetInt("closing_card");

			this.card_taken			= p_data.GetBool("card_taken");

			this.pot				= p_data.GetLong("pot");

			// Both lists come from int arrays. Their entries are boxed ints in an ArrayList, so
			// readers must cast each one back to int.
			this.winners			= Util.GetArrayListFromArray(p_data.GetIntArray("winners"));

			this.discard			= Util.GetArrayListFromArray(p_data.GetIntArray("discard"));
		}
	}
}
