// Stand-in for Unity's UnityEngine.AndroidJavaClass and AndroidJavaObject (no Java VM here): UnityPlayer's
// currentActivity is a plain activity that prints each call; billing and ads are not rebuilt, so it reports no ad
// ready and answers a purchase as failed, the way the Java side reports an unpaid order.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void CallStatic(string methodName, params object[] args)
        {
            Print(methodName, args);
            if (methodName == "pay")
            {
                GameObject manager = GameObject.Find("sdkmanager");
                if (manager != null)
                {
                    manager.SendMessage("OnPayFailed", args.Length > 0 ? args[0] : null);
                }
            }
        }

        // canPlayVideo, isGiftAdAvailable, canPlayNativeAd and hasIcon answer 0 (nothing ready); so does any other query.
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject();
            }
            return default(T);
        }

        public void Dispose()
        {
        }

        private static void Print(string methodName, object[] args)
        {
            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                parts[i] = Convert.ToString(args[i], CultureInfo.InvariantCulture);
            }
            Debug.Log("activity: " + methodName + "(" + string.Join(", ", parts) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
