// Stand-in for the pieces of the ad SDK that RTBNetworkManager and RTBScene use: a plain stand-in
// of an ad service. NetworkLayer posts to its server address with WWW; RTBManager prints and
// remembers the outcome of a request.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

public enum AdFormat { INTERSTITIAL, REWARDED }

public enum PlaceholderName { Default }

public enum RequestState { Idle, Requested }

public enum AdNetworkNameInterstitial { }

public enum AdNetworkNameRewardedVideo { }

public class CAInterstitialMediationDetails
{
    public AdNetworkNameInterstitial[] networkList;
}

public class CARewardedVideoMediationDetails
{
    public AdNetworkNameRewardedVideo[] networkList;
}

public class CAScene
{
    public CAInterstitialMediationDetails interstitialAndVideoDetails;
    public CARewardedVideoMediationDetails rewardedVideoDetails;
}

public class CALogManager
{
    public enum LogType { DEV, INFO }
    public static readonly CALogManager Instance = new CALogManager();

    public void Log(LogType type, string className, string method, string message, string extra) =>
        Console.WriteLine("log " + type + " " + className + " " + method + " " + message + " " + extra);
}

public static class CAAdnetworkUtils
{
    public static string CompressJson(string json)
    {
        MemoryStream output = new MemoryStream();
        using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
            gzip.Write(Encoding.UTF8.GetBytes(json));
        return Convert.ToBase64String(output.ToArray());
    }

    public static string UnZip(string base64)
    {
        using GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(base64)), CompressionMode.Decompress);
        using StreamReader reader = new StreamReader(gzip, Encoding.UTF8);
        return reader.ReadToEnd();
    }
}

public static class RestAPIs
{
    public const int GetRTBList = 1;
}

public class NetworkLayer : MonoBehaviour
{
    public string serverAddress = "http://rtb.ads.example/api/";

    public WWW syncWithServer(int api, string json) => new WWW(serverAddress + api, Encoding.UTF8.GetBytes(json));
}

public class RTBManager
{
    public static readonly RTBManager Instance = new RTBManager();
    public string lastOutcome;
    public CAScene lastScene;

    public void onRequestFailed(AdFormat format, int sceneIndex)
    {
        lastOutcome = "failed";
        lastScene = null;
        Console.WriteLine("rtb: " + format + " scene " + sceneIndex + " failed");
    }

    public void onRequestSucceedWithScene(AdFormat format, int sceneIndex, CAScene scene)
    {
        lastOutcome = "succeeded";
        lastScene = scene;
        string list = format == AdFormat.INTERSTITIAL
            ? string.Join(",", scene.interstitialAndVideoDetails.networkList)
            : string.Join(",", scene.rewardedVideoDetails.networkList);
        Console.WriteLine("rtb: " + format + " scene " + sceneIndex + " networks " + list);
    }
}
