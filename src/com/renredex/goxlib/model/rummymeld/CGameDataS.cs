/*
 * Holds one snapshot of a table's game state as read from a server SFSObject. Unpack overwrites
 * every field from keys named like the fields. It reads ints and a bool, reads the pot as a long,
 * and turns the winners and discard int arrays into ArrayLists through Util. Pack returns a new
 * SFSObject with no keys. Dump renders the fields as newline-separated text for logging and prints
 * only the counts of the two lists.
 */
using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using UnityEngine;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CGameDataS: SerializableSFSType, IQWebGLWrapper
	{
		public int game_state = 0;
		public int seconds = 0;
		public int turn = 0;
		public bool card_taken = false;
		public long pot = 0;
		public int trump = 0;
		public int doubles_small = 0;
		public int doubles_large = 0;
		public ArrayList winners;
		public int current_card;
		public ArrayList discard;
		public int meld_trigger = 0;
		public int closing_card = 0;
        
		public CGameDataS()
        {
            
        }

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();

			return  sfs;
		}

		public void Unpack(ISFSObject p_data)
		{
			game_state = p_data.GetInt("game_state");
			seconds = p_data.GetInt("seconds");
			turn = p_data.GetInt("turn");
			trump = p_data.GetInt("trump");
			doubles_small = p_data.GetInt ("doubles_small");
			doubles_large = p_data.GetInt ("doubles_large");
			current_card =p_data.GetInt("current_card");
			meld_trigger = p_data.GetInt ("meld_trigger");
			closing_card = p_data.GetInt ("closing_card");
            
			card_taken = p_data.GetBool("card_taken");
			pot = p_data.GetLong("pot");
			winners = Util.GetArrayListFromArray(p_data.GetIntArray("winners"));
			discard = Util.GetArrayListFromArray(p_data.GetIntArray("discard"));
		}
        
        
		/// <summary>
		/// The "gd: " prefix shares a line with game_state, and each later entry ends in a newline.
		/// </summary>
		public string Dump()
		{
			string str = "gd: ";

			str += "game_state: " + this.game_state + "\n";
			str += "seconds: " + this.seconds + "\n";
			str += "turn: " + this.turn + "\n";
			str += "card_taken: " + this.card_taken + "\n";
			str += "pot: " + this.pot + "\n";
			str += "trump: " + this.trump + "\n";
			str += "doubles_small: " + this.doubles_small + "\n";
			str += "doubles_large: " + this.doubles_large + "\n";
			// winners and discard are null before the first Unpack, so Dump checks them before
			// reading Count rather than throwing.
			if (this.winners != null) {
				str += "winners.count: " + this.winners.Count + "\n";
			} else {
				str += "winners array is null\n";
			}
			str += "current_card: " + this.current_card + "\n";
			if (this.discard != null) {
				str += "discard.count: " + this.discard.Count + "\n";
			} else {
				str += "discard array is null\n";
			}
			str += "meld_trigger: " + this.meld_trigger + "\n";
			str += "closing_card: " + this.closing_card + "\n";
					
			return str;
		}
	}
}
