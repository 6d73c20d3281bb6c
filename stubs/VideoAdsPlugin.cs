// Stand-in for the native video-ad plug-in: it shows no video and answers at once, as the native side would
// (SendMessage to the named object), that the video was watched to the end: "true".
using System;
using UnityEngine;

public static class VideoAdsPlugin
{
    public static void ShowVideo(string objectName, string callbackMethod)
    {
        Console.WriteLine("video ad: watched");
        GameObject.Find(objectName).SendMessage(callbackMethod, "true");
    }
}
