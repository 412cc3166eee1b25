/*
 * Field-less request. Pack returns a new empty SFSObject and Unpack does nothing, so only
 * COMMAND_NAME sets it apart.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataIngamePickupNew : SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_INGAME_PICKUP_NEW";

		public CReqdataIngamePickupNew()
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
