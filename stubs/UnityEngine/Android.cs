// 代用品：Unity 的 Android 桥与手机 Activity 的付款(PayStart)的替身；它总是回答未付款("1")，只有测试自己的调用才让下一次回答"0"
using System;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className)
        {
        }

        //UnityPlayer.currentActivity
        public T GetStatic<T>(string fieldName)
        {
            // Ignores both names and returns one shared object; Unity reads the named Java static
            // field.
            return (T)(object)AndroidJavaObject.activity;
        }
    }

    public class AndroidJavaObject
    {
        internal static AndroidJavaObject activity = new AndroidJavaObject();
        internal static bool paid;

        //只给测试用：下一次付款回答"0"
        public static void PayNextForTest()
        {
            paid = true;
        }

        //PayStart(商品ID, 个数, 名称, 物体名, 方法名)：下一帧像 UnitySendMessage 那样回答
        public void Call(string methodName, params object[] args)
        {
            if (methodName != "PayStart")
                throw new MissingMethodException(methodName);
            string result = paid ? "0" : "1";
            paid = false;
            string target = (string)args[3];
            string method = (string)args[4];
            Host.Post(() => GameObject.Find(target).SendMessage(method, result));
        }
    }
}
