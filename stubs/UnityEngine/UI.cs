// 代用品：Unity 的 UnityEngine.Events 与 UnityEngine.UI 的替身，没有画面
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        //点击
        public void Invoke()
        {
            if (calls != null)
                calls();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}
