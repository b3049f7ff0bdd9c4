// Stand-in for the Android side of the app: Unity's Java bridge (AndroidJavaClass/AndroidJavaObject)
// and the billing and ad SDK behind the activity. The activity answers through UnitySendMessage:
// init ends at once, every payment ends unpaid, exit quits, banner reports are printed.
// A test may put its own activity in AndroidJavaClass.currentActivity.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public virtual void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) => (T)(object)AndroidJavaClass.currentActivity;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public static AndroidJavaObject currentActivity = new UnityPlayerActivity();
        public AndroidJavaClass(string className) { }
    }

    public class UnityPlayerActivity : AndroidJavaObject
    {
        public override void Call(string methodName, params object[] args)
        {
            string arg = args.Length > 0 ? args[0] as string : null;
            switch (methodName)
            {
                case "u3dToJava_initQuest":
                    UnityPlayer.UnitySendMessage("LorbetraPay", "javaToU3d_InitEnd", "");
                    break;
                case "u3dToJava_msg":
                    Console.WriteLine("[Android] pay point " + arg + ": not paid");
                    UnityPlayer.UnitySendMessage("LorbetraPay", "javaToU3d_back", "fail");
                    break;
                case "u3dToJava_exit":
                    Application.Quit();
                    break;
                case "u3dToJava_showUrl":
                case "u3dToJava_clickUrl":
                    Console.WriteLine("[Android] " + methodName + " " + arg);
                    break;
            }
        }
    }

    public static class UnityPlayer
    {
        public static void UnitySendMessage(string objectName, string methodName, string message) =>
            GameObject.Find(objectName)?.SendMessage(methodName, message);
    }
}
