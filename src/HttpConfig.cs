/// <summary>
/// Where the game server is. The address is a setting: it points at a server on this machine
/// unless the player program or a test sets another.
/// </summary>
public static class HttpConfig
{
    public static string URL = "http://127.0.0.1:5080/";

    /// <summary>
    /// Seconds a request may take.
    /// </summary>
    public static float TimeOut = 10f;

    /// <summary>
    /// Redeems a gift code; the query "?key=..." follows.
    /// </summary>
    public static string CdKey_Get_URL
    {
        get { return URL + "cdkey/get"; }
    }

    /// <summary>
    /// Reports a redeemed gift code; the query "?key=..." follows.
    /// </summary>
    public static string CdKey_Report_URL
    {
        get { return URL + "cdkey/report"; }
    }
}
