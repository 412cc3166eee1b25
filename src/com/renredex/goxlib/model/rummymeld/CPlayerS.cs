/*
 * One seat's player state unpacked from a server SFSObject: flags, seat index, points, remaining
 * pieces, money, a nested public profile and the player's melds. Pack returns a new SFSObject with
 * no keys.
 */
using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using UnityEngine;

namespace com.renredex.goxlib.model.rummymeld
{
    public class CPlayerS : SerializableSFSType, IQWebGLWrapper
    {
        public bool is_me = false;
        public int screen_index = 0;
        public bool is_active = false;
        public long money = 0;
		public ArrayList melds;
        public CUserProfilePublicS public_profile;
		public int points = 0;
		public int remaining_pieces = 0;
        
        public CPlayerS()
        {
            
        }

        public SFSObject Pack()
        {
            SFSObject sfs = new SFSObject ();

        	return sfs;
        }

        public void Unpack(ISFSObject p_data)
        {
            is_me = p_data.GetBool("is_me");
            is_active = p_data.GetBool("is_active");
            screen_index = p_data.GetInt("screen_index");
			points = p_data.GetInt ("points");
			remaining_pieces = p_data.GetInt ("remaining_pieces");
            money = p_data.GetLong("money");
            // A fresh profile is built on each Unpack. CUserProfilePublicS.Unpack returns early
            // when GetSFSObject gives null, so the profile then keeps its defaults.
            public_profile = new CUserProfilePublicS();
            public_profile.Unpack(p_data.GetSFSObject("public_profile"));

			melds = new ArrayList ();
			// melds arrives as an SFSArray of int arrays, and each one becomes its own ArrayList.
			// For example, two melds give melds.Count == 2, each entry being a list of card codes.
			SFSArray list = (SFSArray)p_data.GetSFSArray("melds");
			for (int i = 0; i < list.Size(); i++) {
				melds.Add (Util.GetArrayListFromArray (list.GetIntArray (i)));
			}
        }
    }
}
