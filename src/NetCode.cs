/// <summary>
/// The text shown for a failed request: the no-connection message when no reply came (code 0),
/// else the server-error message, each followed by the code and the request's error.
/// </summary>
public class NetCode
{
    public static string ToMsg(long _responseCode, string _error)
    {
        int msgId = _responseCode == 0 ? 20257 : 20258;
        return DicMsg.ToMsg(msgId) + " (" + _responseCode + ": " + _error + ")";
    }
}
