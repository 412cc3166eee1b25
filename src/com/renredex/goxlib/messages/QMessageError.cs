namespace com.renredex.goxlib.messages
{
    /// <summary>
    /// An error for the ERROR_EVENT, shown by ErrorManager on the lock screen: the error type (its
    /// "STR_" + type term is the message), the behavior ("EN" normal, "EF" fatal, "UN" unlock) and a
    /// text that replaces the message when set.
    /// </summary>
    public class QMessageError
    {
        public string type;
        public string behavior;
        public string extraText;
    }
}
