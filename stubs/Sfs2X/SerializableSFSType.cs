// Stand-in for SmartFoxServer 2X client's Sfs2X.Protocol.Serialization.SerializableSFSType: the marker interface of classes that travel as SFS objects.
namespace Sfs2X.Protocol.Serialization
{
    public interface SerializableSFSType
    {
    }
}
