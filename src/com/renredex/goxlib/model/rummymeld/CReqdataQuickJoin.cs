/*
 * Quick-join request. Pack sends the family value as an int under the "family" key, and Unpack
 * reads nothing.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CReqdataQuickJoin: SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_QUICK_JOIN";

		public int family;
		
		public CReqdataQuickJoin()
		{
		}

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();
			sfs.PutInt ("family", family);

			return sfs;
		}

		public void Unpack(ISFSObject p_data)
		{
		 
		}
	}
}
