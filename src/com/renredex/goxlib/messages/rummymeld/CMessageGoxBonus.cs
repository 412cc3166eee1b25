/*
 * Carries a GOX credit from the game server: Unpack copies the long fields "gox_bonus" and
 * "gox_total" of an SFSObject into the two fields of the same names.
 */
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.messages.rummymeld
{
    /// <summary>
    /// GOX credited to the player, with the resulting GOX balance.
    /// </summary>
    public class CMessageGoxBonus : SerializableSFSType, IQWebGLWrapper
    {
        public const string COMMAND_NAME = "MSG_GOX_BONUS";

        /// <summary>
        /// Both stay 0 until Unpack runs; gox_total is already the balance after gox_bonus.
        /// </summary>
        public long gox_bonus;
        public long gox_total;

        public CMessageGoxBonus()
        {
        }

        public SFSObject Pack()
        {
            SFSObject l_return = new SFSObject();

            return l_return;
        }

        public void Unpack(ISFSObject p_data)
        {
            this.gox_bonus = p_data.GetLong("gox_bonus");
            this.gox_total = p_data.GetLong("gox_total");
        }
    }
}
