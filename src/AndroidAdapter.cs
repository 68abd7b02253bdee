/*
 * On Android, sets up a native payment plugin through a Java class and forwards purchase requests
 * to it, tagging each with a new request code that is mapped to the caller's key. The plugin
 * answers by calling PayCallback with a JSON string. On success, PayCallback looks the key up
 * again and raises a "BuyGold" event carrying it in BuyGoldArgs. Pay needs Start to have run on
 * Android, since the Java class is created nowhere else.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using Common.Base;

public class BuyGoldArgs : EventArgs
{
    public string KeyString;
}

public class AndroidAdapter : MonoSingleton<AndroidAdapter>
{
    /// <summary>
    /// 支付信息
    /// </summary>
    private string payInfo;
    /// <summary>
    /// 请求对象
    /// </summary>
    private AndroidJavaClass BmobPayClass;

    /// <summary>
    /// Set to 100 in Start; each Pay increments it first, so the first request gets 101.
    /// </summary>
    private int requestCode;

    private string orderId;

    private Dictionary<int, string> mRequests = new Dictionary<int, string>();

    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            requestCode = 100;
            BmobPayClass = new AndroidJavaClass("c.b.Unity");
            //初始化Bmob支付控件
            BmobPayClass.CallStatic("init",
           ////填入自己的应用ID
           "YOUR_APP_ID");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// 发起支付
    /// </summary>
    /// <param name="name"></param>
    /// <param name="discription"></param>
    /// <param name="price"></param>
    /// <param name="ali">true:支付宝 false:微信</param>
    public void Pay(string name, string discription, double price, bool ali, string key)
    {
        // The object name lets the plugin address its reply to this object; the incremented code
        // is then used to store the key below.
        BmobPayClass.CallStatic("pay", null, name, discription, price, ali, gameObject.name, (++requestCode));
        Debug.Log(key);
        mRequests[requestCode] = key;
    }

    public void PayCallback(string info)
    {
        JsonData jd = JsonMapper.ToObject(info);
        string callback = jd["callback"].ToString();
        if (callback == "fail")
        {
            // Only failure code "-3" leads to installing the extra plugin; other failures are
            // ignored.
            if (jd["code"].ToString() == "-3")
            {
                BmobPayClass.CallStatic("installPlugin", "bp_wx.db");
            }
        }
        else if (callback == "succeed")
        {
            // A code that Pay never stored makes the dictionary lookup below throw
            // KeyNotFoundException.
            int requestCode = (int)jd["requestCode"];
            BuyGoldArgs args = new BuyGoldArgs();
            args.KeyString = mRequests[requestCode];
            EventCenter.GetInstance().SendEvent("BuyGold", null, args);
        }
    }

    public void Success(string info)
    {
    }
    public void Fail(string info)
    {
    }
    public void OrderId(string info)
    {
    }
    public void UnKnown(string info)
    {
    }
}
