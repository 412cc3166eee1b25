/*
 * The player's private profile: gox, a banned flag, an email, and current and needed experience.
 * Unpack reads these from a server SFSObject, and Pack returns a new SFSObject with no keys.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using UnityEngine;

namespace com.renredex.goxlib.model.rummymeld
{
        public class CUserProfilePrivateS : SerializableSFSType, IQWebGLWrapper
        {
        public int gox = 0;
        public bool banned = false;
        public string email;
        public long exp_current = 0;
        public long exp_needed = 0;
        
        public CUserProfilePrivateS()
        {
            
        }

        public SFSObject Pack()
        {
            SFSObject sfs = new SFSObject ();

            return sfs;
        }

        public void Unpack(ISFSObject p_data)
        {
            // A null object leaves every field at its previous value, which for a new instance
            // means zero, false and null.
            if (p_data == null) {
                return;
            }

                gox = p_data.GetInt ("gox");
                banned = p_data.GetBool ("banned");
                email = p_data.GetUtfString ("email");
                exp_current = p_data.GetLong ("exp_current");
                exp_needed = p_data.GetLong ("exp_needed");
        }
    }
}
