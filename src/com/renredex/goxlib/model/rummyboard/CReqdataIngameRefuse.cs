using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	/// <summary>
	/// Field-less request whose Pack returns a new empty SFSObject and whose Unpack does nothing.
	/// Only its COMMAND_NAME tells it apart from similar requests.
	/// </summary>
	public class CReqdataIngameRefuse : SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_INGAME_REFUSE";

		public CReqdataIngameRefuse()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();
			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{
			
		}
	}
}
