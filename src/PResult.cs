/// <summary>
/// The outcome of a game action: success with its data, or a failure code with the text to show.
/// </summary>
public class PResult
{
    public bool isSuccess;
    public PResultCode code;
    public string msg;
    public object data;

    public void SetSuccess()
    {
        SetSuccess(null);
    }

    public void SetSuccess(object _data)
    {
        isSuccess = true;
        data = _data;
    }

    public void SetFail(PResultCode _code, string _msg)
    {
        isSuccess = false;
        code = _code;
        msg = _msg;
    }
}

public enum PResultCode
{
    UNKNOWN,
    JEM_LACK,
    SERVER_ERROR,
}

public enum ItemType
{
    Jem,
    Gold,
}
