using Sfs2X.Entities.Data;

namespace com.renredex.goxlib
{
    /// <summary>
    /// A game server data type that packs itself into an SFSObject and fills itself from one.
    /// </summary>
    public interface IQWebGLWrapper
    {
        SFSObject Pack();

        void Unpack(ISFSObject p_data);
    }
}
