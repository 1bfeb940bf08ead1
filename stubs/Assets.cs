// Stand-ins for the outside assets and services the game calls: the camera rig (Standard Assets' AutoCam),
// the slide tracks (ZenFulcrum Track), the analytics service (GoogleAnalyticsV4), the ad loader (AdsHandler)
// and the ad service (Unity Ads). None of them is served here; each reports what it is asked on the console.
using System;
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    /// <summary>The camera rig; here it only keeps the target it follows.</summary>
    public class AutoCam : MonoBehaviour
    {
        public Transform Target { get; private set; }
        public void SetTarget(Transform newTransform) { Target = newTransform; }
    }
}

namespace ZenFulcrum.Track
{
    /// <summary>A slide's path; the ride along it is the engine's part, and its end event is sent by the host.</summary>
    public class Track : MonoBehaviour { }
    public class TrackCart : MonoBehaviour { public Track CurrentTrack; }
}

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
    public void LogScreen(string title) => Console.WriteLine("analytics: " + title);
}

public class AdsHandler
{
    public static AdsHandler Instance = new AdsHandler();
    public void LoadAd() => Console.WriteLine("ad loaded");
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>Shows the video and answers Finished, as a video watched to its end does.</summary>
    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad video " + placementId + " watched");
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
