// Stand-in for SmartFoxServer 2X client's Sfs2X.Requests: the login and extension requests a SmartFox client sends (as one JSON line each).
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
    }

    public abstract class BaseRequest : IRequest
    {
        /// <summary>The JSON object written on the wire for this request.</summary>
        internal abstract SFSObject ToMessage();
    }

    public class LoginRequest : BaseRequest
    {
        private readonly string _userName;
        private readonly string _password;
        private readonly string _zoneName;
        private readonly ISFSObject _params;

        public LoginRequest(string userName, string password = "", string zoneName = null, ISFSObject parameters = null)
        {
            _userName = userName;
            _password = password;
            _zoneName = zoneName;
            _params = parameters;
        }

        /// <summary>
        /// The real client sends each request as a binary SFSObject addressed by controller and
        /// action ids; this stub instead writes a plain JSON object with cmd, zone, user, password
        /// and params keys.
        /// </summary>
        internal override SFSObject ToMessage()
        {
            SFSObject message = new SFSObject();
            message.PutUtfString("cmd", "login");
            message.PutUtfString("zone", _zoneName);
            message.PutUtfString("user", _userName);
            message.PutUtfString("password", _password);
            message.PutSFSObject("params", _params ?? new SFSObject());
            return message;
        }
    }

    public class ExtensionRequest : BaseRequest
    {
        private readonly string _extCmd;
        private readonly ISFSObject _params;

        public ExtensionRequest(string extCmd, ISFSObject parameters = null)
        {
            _extCmd = extCmd;
            _params = parameters;
        }

        internal override SFSObject ToMessage()
        {
            SFSObject message = new SFSObject();
            message.PutUtfString("cmd", "ext");
            message.PutUtfString("name", _extCmd);
            message.PutSFSObject("params", _params ?? new SFSObject());
            return message;
        }
    }
}
