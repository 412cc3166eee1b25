/*
 * Reads the daily bonus countdown from a game server SFSObject: Unpack copies its long field
 * "timer" into the timer field of this object.
 */
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.messages.rummymeld
{
    /// <summary>
    /// Seconds left until the player's next daily bonus.
    /// </summary>
    public class CMessageDailyTimer : SerializableSFSType, IQWebGLWrapper
    {
        public const string COMMAND_NAME = "MSG_DAILY_TIMER";

        /// <summary>
        /// Stays 0 on a new instance until Unpack has run.
        /// </summary>
        public long timer;

        public CMessageDailyTimer()
        {
        }

        public SFSObject Pack()
        {
            SFSObject l_return = new SFSObject();

            return l_return;
        }

        public void Unpack(ISFSObject p_data)
        {
            this.timer = p_data.GetLong("timer");
        }
    }
}
