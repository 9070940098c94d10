// 代用品：Unity 播放器的帧循环、按键与消息(start 与测试共用)，不是真播放器
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<KeyCode> keys = new List<KeyCode>();
        static List<Action> messages = new List<Action>();
        public static bool quit;//Application.Quit 结束循环

        //换一个空场景
        public static void Clear()
        {
            scene.Clear();
            keys.Clear();
            messages.Clear();
            quit = false;
            AndroidJavaObject.paid = false;
        }

        //按下一帧
        public static void Press(KeyCode key)
        {
            keys.Add(key);
        }

        //下一帧送达的消息
        internal static void Post(Action message)
        {
            messages.Add(message);
        }

        //给启用物体上的每个脚本发消息
        public static void Send(string methodName, object value = null)
        {
            foreach (GameObject g in scene.ToArray())
            {
                if (g.activeSelf)
                    g.SendMessage(methodName, value);
            }
        }

        //一帧：送达消息，调用 Update，松开按键
        public static void Frame()
        {
            Action[] pending = messages.ToArray();
            messages.Clear();
            foreach (Action m in pending)
                m();
            // Only Update runs each frame; a Unity player also calls FixedUpdate and LateUpdate.
            Send("Update");
            keys.Clear();
        }
    }
}
