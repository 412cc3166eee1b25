/*
 * Receives a player's cards and doubles as int arrays from a server SFSObject and keeps them as
 * ArrayLists. Dump reports only their counts, or that a list is null.
 */
using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using UnityEngine;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CPlayerReconnectDataS: SerializableSFSType, IQWebGLWrapper
	{
		public ArrayList cards;
		public ArrayList doubles;

		public CPlayerReconnectDataS()
        {
            
        }

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();
			return sfs;
		}

		public void Unpack(ISFSObject p_data)
		{
			// Each list starts as a new empty ArrayList and is replaced only when GetIntArray
			// returns non-null, so a missing array yields an empty list, not null.
			cards = new ArrayList ();
			if (p_data.GetIntArray ("cards") != null) {
				cards = Util.GetArrayListFromArray (p_data.GetIntArray ("cards"));
			}

			doubles = new ArrayList ();
			if (p_data.GetIntArray ("doubles") != null) {
					doubles = Util.GetArrayListFromArray (p_data.GetIntArray ("doubles"));
			}
		}

		/// <summary>
		/// Both lists can be null only before the first Unpack.
		/// </summary>
		public string Dump()
		{
			string str = string.Empty;

			if (this.cards != null) {

				str += "cards.count: " + this.cards.Count + "\n";
			} else {
				str += "cards is null \n";
			}

			if (this.doubles != null) {
				
				str += "doubles.count: " + this.doubles.Count + "\n";
			} else {
				str += "doubles is null \n";
			}

			return str; 
		}


	}
}
