using System;
using UnityEngine;

public enum eEXTERNAL_REQ_TYPE
{
    Show_Video_Ads
}

// The game's bridge to the native plug-ins: a request goes out, the plug-in answers by SendMessage to this object
public class ExternalInterfaceHandler : MonoBehaviour
{
    private static ExternalInterfaceHandler mInstance = null;
    private eEXTERNAL_REQ_TYPE mRequestType;
    private string mRequestId;
    private Action<eEXTERNAL_REQ_TYPE, string, string> mCallBack;

    public static ExternalInterfaceHandler Instance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        mInstance = this;
    }

    public void SendRequest(eEXTERNAL_REQ_TYPE reqType, string requestId, Action<eEXTERNAL_REQ_TYPE, string, string> callBack)
    {
        mRequestType = reqType;
        mRequestId = requestId;
        mCallBack = callBack;
        if (reqType == eEXTERNAL_REQ_TYPE.Show_Video_Ads)
        {
            VideoAdsPlugin.ShowVideo(gameObject.name, "OnVideoAdsResponse");
        }
    }

    // Called by the video-ad plug-in with "true" when the video was watched to the end
    void OnVideoAdsResponse(string status)
    {
        if (mCallBack != null)
        {
            mCallBack(mRequestType, mRequestId, status);
        }
    }
}
