/*
 * Quitting on Escape needs two presses within three seconds. The first press, or a press after
 * that window, shows a floating tip and starts the timer. A second press inside the window calls
 * EscHandler once, and the app quits shortly after.
 */
using UnityEngine;
using SLua;
using Spark;
using IxsaNex;

[CustomLuaClass]
public class CheckEsc : MonoBehaviour
{
    /// <summary>
    /// Time of the last tip press in Now.totalMilliseconds; zero means no press has been seen yet.
    /// </summary>
    private double lastPressTime;

    private bool isQuitting;

    public CheckEsc()
    {
    }

    public static void Begin()
    {
        GameObject.Find("UIMain").AddComponent<CheckEsc>();
    }

    private void Start()
    {
        lastPressTime = 0;
        isQuitting = false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // lastPressTime of zero means no earlier press, so the first Escape always shows the
            // tip and never quits.
            if (lastPressTime != 0 && Now.totalMilliseconds - lastPressTime < 3000)
            {
                EscHandler();
            }
            else
            {
                Debug.Log("Escape Click Tip");
                lastPressTime = Now.totalMilliseconds;
                UIFloatTip.Create("Click again for quit");
            }
        }
    }

    private void EscHandler()
    {
        if (!isQuitting)
        {
            // Setting the flag first makes any further presses during the quit delay do nothing.
            isQuitting = true;
            Debug.Log("Escape Click Quit");

            Yaya.YVTDestroy();

            // Quit is delayed by 200 through the scheduler rather than called straight after
            // YVTDestroy.
            Scheduler.Timeout(Application.Quit, 200);
        }
    }
}
