/*
 * Field-less request. Pack returns null rather than an SFSObject and Unpack does nothing, so code
 * that sends it must accept a null payload.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqLeaderboardsOnDemand : SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_LOBBYONDEMAND";

		public CReqLeaderboardsOnDemand()
		{
		}

		public SFSObject Pack()
		{
			return null;
		}

		public void Unpack(ISFSObject p_data)
		{
		}
	}
}
