using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	/// <summary>
	/// Steal move that takes a card into a meld of another player.
	/// </summary>
	public class CStealS : SerializableSFSType, IQWebGLWrapper
	{
		public int card;					//Steal that card

		public int player_index;			//Player index whose meld is affected
		public int meld_index;				//Meld index whose meld is affected
		public int meld_direction;			//Add to start or end of the meld

		public CStealS()
		{
		}

		/// <summary>
		/// Returns null, so a steal is only ever read, never sent through Pack.
		/// </summary>
		public SFSObject Pack()
		{
			return null;
		}

		public void Unpack(ISFSObject p_data)
		{
			this.card				= p_data.GetInt("card");

			this.player_index		= p_data.GetInt("player_index");
			this.meld_index			= p_data.GetInt("meld_index");
			this.meld_direction		= p_data.GetInt("meld_direction");
		}
	}
}
