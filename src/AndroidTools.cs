/*
 * Wraps a lazily created shared instance that forwards a purchase request to the current Unity
 * Android activity's PayStart method, but only while the static isPay gate is open.
 */
using UnityEngine;

public class AndroidTools {
    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    public static bool isPay = false;
    private static AndroidTools _instance;
    //本类提供一个静态属性 让外界得到唯一真实的对象
    public static AndroidTools Instance
    {
        get {
            if (_instance == null)
            {//偷懒的单例子类
                _instance = new AndroidTools();
            }
            return _instance;
        }
    }
    /*
     * ParamId 商品ＩＤ
     * ParamNum 商品的个数
     * ParamName　商品的名称
     */
    public void Pay(string ParamId,int ParamNum,string ParamName,string gameobject,string function)
    {
        if(isPay)
        {
            // The activity is looked up again on each call rather than cached in a field.
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("PayStart", ParamId, ParamNum, ParamName,gameobject,function);
        }
    }
}
