/*
 * Static bridge from C# to methods on the current Android activity, reached through
 * UnityPlayer.currentActivity. Each call opens and disposes its own handles. Off Android every
 * method skips the native call and returns a fallback: false, -1, null or a fixed phone number.
 * The billSocket methods back BillSocketAsyncSocketClient, which turns their results into socket
 * events.
 */
using System;
using UnityEngine;

public class RalratiaADBinding
{
    /// <summary>
    /// Read once in the static constructor, before any method runs.
    /// </summary>
    private static RuntimePlatform _platform;

    static RalratiaADBinding()
    {
        _platform = Application.platform;
    }

    /// <summary>
    /// 뉴스배너 on/off 함수
    /// </summary>
    /// <param name="show">보일지:true, 안보일지:false</param>
    public static void showNewsBanner(bool show)
    {
        // Both branches check CanReachStore, so nothing is shown or hidden on the excluded models.
        if (_platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                if (show)
                {
                    if (CanReachStore())
                        activity.Call("showNewsBanner");
                }
                else
                {
                    if (CanReachStore())
                        activity.Call("hideNewsBanner");
                }
            }
        }
    }

    /// <summary>
    /// Returns false only for two specific device model strings, which disables the banner calls on
    /// those devices.
    /// </summary>
    public static bool CanReachStore()
    {
        if (SystemInfo.deviceModel.Contains("samsung SHW-M130L") || SystemInfo.deviceModel == "LGE LU2300")
        {
            Debug.Log("CanReachStore is false");
            return false;
        }
        else
            return true;
    }

    /// <summary>
    /// 전화번호 얻어오기 함수
    /// </summary>
    /// <returns>전화번호(String)</returns>
    public static String getPhoneNumber()
    {
        // Off Android a fixed number is returned instead of querying the activity.
        if (_platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                String result = activity.Call<String>("getPhoneNumber");
                return result;
            }
        }
        else
            return "01000000000";
    }

    public static bool billSocketConnect(string aid, string addr, int port)
    {
        // The arguments are passed in this order to the activity's billSocketConnect. Off Android
        // false is returned, which BillSocketAsyncSocketClient reports as an error.
        if (_platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                bool result = activity.Call<bool>("billSocketConnect", new object[] {aid, addr, port});
                return result;
            }
        }
        else
            return false;
    }

    public static bool billSocketClose()
    {
        if (_platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                bool result = activity.Call<bool>("billSocketClose");
                return result;
            }
        }
        else
            return false;
    }

    /// <summary>
    /// Returns false off Android, so every send there raises the error event.
    /// </summary>
    public static bool billSocketWriteBytes(byte[] buffer)
    {
        if (_platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                bool result = activity.Call<bool>("billSocketWriteBytes", new object[] {buffer});
                return result;
            }
        }
        else
            return false;
    }

    /// <summary>
    /// Returns a byte count, or -1 off Android. BillSocketAsyncSocketClient treats only -2 as an
    /// error and fetches data with billSocketGetBytes when the count is positive.
    /// </summary>
    public static int billSocketReadBytes()
    {
        if (_platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                int result = activity.Call<int>("billSocketReadBytes");
                return result;
            }
        }
        else
            return -1;
    }

    /// <summary>
    /// Fetches the data of the last read. Callers use it only after billSocketReadBytes reports a
    /// positive count, and it returns null off Android.
    /// </summary>
    public static byte[] billSocketGetBytes()
    {
        if (_platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                byte[] result = activity.Call<byte[]>("billSocketGetBytes");
                return result;
            }
        }
        else
            return null;
    }
}
