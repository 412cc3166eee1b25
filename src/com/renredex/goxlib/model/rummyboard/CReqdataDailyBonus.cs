/*
 * Field-less request. Pack returns a new empty SFSObject, not null as CReqdataPing does, and
 * Unpack does nothing.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataDailyBonus : SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_DAILY_BONUS";

		public CReqdataDailyBonus()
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
