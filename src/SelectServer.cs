using UnityEngine;

/// <summary>
/// The developer's choices kept in PlayerPrefs: the server (0 development, 1 release), the test
/// login, hot fixes off, logging on. Unset choices read 0 and false.
/// </summary>
[SLua.CustomLuaClass]
public class SelectServer
{
    public static int GetCurServer()
    {
        return PlayerPrefs.GetInt("SelectServer.server", 0);
    }

    public static bool TestLogin()
    {
        return PlayerPrefs.GetInt("SelectServer.testLogin", 0) != 0;
    }

    public static bool IsForbidHotFix()
    {
        return PlayerPrefs.GetInt("SelectServer.forbidHotFix", 0) != 0;
    }

    public static bool EnableLog()
    {
        return PlayerPrefs.GetInt("SelectServer.enableLog", 0) != 0;
    }
}
