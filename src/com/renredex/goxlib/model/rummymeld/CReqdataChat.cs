/*
 * Chat request. Pack puts the text field under the "text" key as a UTF string, and Unpack reads
 * nothing.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CReqdataChat: SerializableSFSType, IQWebGLWrapper
	{

		public static string COMMAND_NAME = "REQ_CHAT";

		public string text;

		public CReqdataChat()
		{
		}

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();

			sfs.PutUtfString ("text", text);

			return sfs;
		}

		public void Unpack(ISFSObject p_data)
		{

		}
	}
}
