// Stand-in for SmartFoxServer 2X client's Sfs2X.Core events: BaseEvent (Type, Params), SFSEvent type names and EventListenerDelegate.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        private readonly string _type;
        private readonly IDictionary<string, object> _params;

        public BaseEvent(string type, IDictionary<string, object> args = null)
        {
            _type = type;
            _params = args ?? new Dictionary<string, object>();
        }

        public string Type { get { return _type; } }

        /// <summary>"success" (bool), "errorMessage" (string), "reason" (string), "cmd" (string), "params"/"data" (ISFSObject).</summary>
        public IDictionary<string, object> Params { get { return _params; } }

        public override string ToString() { return _type; }
    }

    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string EXTENSION_RESPONSE = "extensionResponse";

        public SFSEvent(string type, IDictionary<string, object> args = null) : base(type, args)
        {
        }
    }
}
