/*
 * Describes one stolen card: the card, the player and meld it came from, and the meld direction.
 * Pack and Unpack use the same four int keys, so a round trip keeps every field.
 * CReqdataIngameDiscard packs these into its stolen array.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CStealS: SerializableSFSType, IQWebGLWrapper
	{
		public int card;
		public int player_index;
		public int meld_index;
		public int meld_direction;
       
		public CStealS()
        {
            
        }

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();
			sfs.PutInt ("card", card);
			sfs.PutInt ("player_index", player_index);
			sfs.PutInt ("meld_index", meld_index);
			sfs.PutInt ("meld_direction", meld_direction);
			return sfs;
		}

		public void Unpack(ISFSObject p_data)
		{
			this.card = p_data.GetInt ("card");
			this.player_index = p_data.GetInt("player_index");
			this.meld_index = p_data.GetInt ("meld_index");
			this.meld_direction =p_data.GetInt ("meld_direction");
		}
        
        
    }
}
