// Stand-in for the C# faces of the game's native iOS layer (MetaUnity, CppBridge, IOSAdManager; the iOS code cannot
// run here): SDKManager reaches them only when the platform is iOS, and they only print the call.
using UnityEngine;

public static class MetaUnity
{
    public static void invokeMeta(int code, string param)
    {
        Debug.Log("ios: invokeMeta(" + code + ", " + param + ")");
    }
}

public static class CppBridge
{
    public static void GoToRate()
    {
        Debug.Log("ios: GoToRate()");
    }

    public static void StartLevel(string level)
    {
        Debug.Log("ios: StartLevel(" + level + ")");
    }

    public static void FinishLevel(string level)
    {
        Debug.Log("ios: FinishLevel(" + level + ")");
    }

    public static void FailLevel(string level)
    {
        Debug.Log("ios: FailLevel(" + level + ")");
    }
}

public class IOSAdManager
{
    private static IOSAdManager instance;

    public bool hasGiftAd;
    public bool hasVideo;
    public bool hasNative;

    public static IOSAdManager GetInstance()
    {
        if (instance == null)
        {
            instance = new IOSAdManager();
        }
        return instance;
    }
}
