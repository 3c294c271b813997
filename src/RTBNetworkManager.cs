/*
 * Requests an ordered list of ad networks for one scene and ad format, then reports the outcome to
 * RTBManager. SendPostRequest starts a coroutine on the scene's NetworkLayer. That coroutine sends
 * a JSON request and polls the WWW each frame for about three seconds. It then reads the body,
 * unzipping it when the headers call for it. A reply whose message contains "completed" becomes a
 * CAScene of network IDs; a timeout, error or other reply is reported as a failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using SimpleJSON;
using UnityEngine;

public class RTBNetworkManager
{

    #region Singleton

    private static RTBNetworkManager _instance;

    /// <summary>
    /// Returns an instance of RTBNetworkManager
    /// </summary>
    public static RTBNetworkManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RTBNetworkManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// RTBNetworkManager class constructor
    /// </summary>
    public RTBNetworkManager()
    {

    }

    #endregion

    #region Public Members


    /// <summary>
    /// Sends Post Request
    /// </summary>
    /// <param name="requestedAdType">Requested Ad Type</param>
    /// <param name="sceneIndex">Scene Index</param>
    /// <param name="sceneID">Scene ID</param>
    public void SendPostRequest(AdFormat requestedAdType, int sceneIndex, PlaceholderName sceneID)
    {
        // Uses the first NetworkLayer found in the loaded scenes as the coroutine host; the
        // outcome reaches RTBManager through onRequestSucceedWithScene or onRequestFailed rather
        // than a return value.
        UnityEngine.Object.FindObjectOfType<NetworkLayer>().StartCoroutine(getAdNetworksListFromAPI(requestedAdType, sceneIndex, sceneID));
    }
    #endregion

    #region Private Members

    /// <summary>
    /// Makes a network call for adnetwork list
    /// </summary>
    WWW NetworkCall(int api, string strJson)
    {
        NetworkLayer nw = UnityEngine.Object.FindObjectOfType<NetworkLayer>();
        if (nw != null)
            return nw.syncWithServer(api, strJson);
        return null;
    }

    /// <summary>
    /// Gets adnetwork list from API
    /// </summary>
    IEnumerator getAdNetworksListFromAPI(AdFormat requestedAdType, int sceneIndex, PlaceholderName sceneID)
    {
        // The request carries a fixed sdkVersion, the region saved in PlayerPrefs (empty if never
        // stored), and the scene and ad type as enum integers.
        JSONClass json = new JSONClass();
        json.Add("sdkVersion", "90");
        json["region"] = PlayerPrefs.GetString("ConsoliAds_Region", string.Empty);
        json["sceneID"].AsInt = (int)sceneID;
        json["adType"].AsInt = (int)requestedAdType;
        // The serialized JSON goes through CompressJson before it is sent.
        string requestJson = CAAdnetworkUtils.CompressJson(json.ToString());

        WWW mediation_www = NetworkCall(RestAPIs.GetRTBList, requestJson);
        // counter sums frame times, so the wait ends once more than counterLimit seconds pass; at
        // 60 frames per second that is roughly 180 frames.
        float counter = 0;
        float counterLimit = 3;
        bool wasTimedOut = false;


        while (!mediation_www.isDone)
        {
            if (counter > counterLimit)
            {
                wasTimedOut = true;
                break;
            }
            counter += Time.deltaTime;
            yield return null;
        }

        // A timeout and a transport error take the same path: log, report failure to RTBManager,
        // dispose the WWW, and end the coroutine.
        if (wasTimedOut || !string.IsNullOrEmpty(mediation_www.error))
        {
            CALogManager.Instance.Log(CALogManager.LogType.DEV,
                                           this.GetType().Name,
                                           "RTB API Response Timed Out...",
                                           mediation_www.error,
                                           string.Empty);
            RTBManager.Instance.onRequestFailed(requestedAdType, sceneIndex);
            mediation_www.Dispose();
            yield break;
        }

        JSONNode node = JSON.Parse(getResponseString(mediation_www));
        mediation_www.Dispose();

        // Success requires a message containing completed; a missing node or any other message is
        // reported as a failure.
        if (node != null && node["message"] != null && node["message"].ToString().Contains("completed"))
        {
            if (node["sessionToken"] != null)
            {
                // A returned sessionToken is stored in PlayerPrefs, replacing any earlier value.
                PlayerPrefs.SetString("sessionToken", node["sessionToken"]);
            }
            RTBManager.Instance.onRequestSucceedWithScene(requestedAdType, sceneIndex, convertResponseToScene(node, requestedAdType));
        }
        else
        {
            RTBManager.Instance.onRequestFailed(requestedAdType, sceneIndex);
        }
    }

    /// <summary>
    /// Gets response string
    /// </summary>
    /// <returns>The response string.</returns>
    /// <param name="www">Www.</param>
    string getResponseString(WWW www)
    {
        string contentEncoding = null;
        Dictionary<string, string> responseHeadersReceived = www.responseHeaders;
        // Two header spellings are checked; with neither present the encoding is empty and the raw
        // text is returned.
        if (responseHeadersReceived.ContainsKey("Content-Encoding"))
        {
            contentEncoding = (responseHeadersReceived["Content-Encoding"]);
        }
        else if (responseHeadersReceived.ContainsKey("CONTENT-ENCODING"))
        {
            contentEncoding = responseHeadersReceived["CONTENT-ENCODING"];
        }

        contentEncoding = (contentEncoding ?? string.Empty).ToLower();

        // Only these two lowercased values trigger UnZip; for example, a header of GZIP becomes
        // gzip and is unzipped.
        if (contentEncoding.Equals("gzip") || contentEncoding.Equals("binary/octet stream"))
        {
            string data = string.Empty;
            try
            {
                data = CAAdnetworkUtils.UnZip(www.text);
            }
            catch (Exception e)
            {
                // A failed unzip yields an empty string after logging, so the caller parses empty
                // text instead of receiving an exception.
                data = string.Empty;
                CALogManager.Instance.Log(CALogManager.LogType.INFO,
                                               this.GetType().Name,
                                               MethodBase.GetCurrentMethod().Name,
                                               "Uncompression gave error..." + e.Message,
                                               string.Empty);
            }
            return data;
        }

        return www.text;
    }

    #region Response Handling - RTB



    /// <summary>
    /// Creates the scene with response from server
    /// </summary>
    CAScene convertResponseToScene(JSONNode response, AdFormat requestedAdType)
    {
        CALogManager.Instance.Log(CALogManager.LogType.DEV,
                                            this.GetType().Name,
                                            "convertResponseToScene",
                                            "Response  : " + response.ToString(), string.Empty);
        // Stays null when the message check fails, so the caller gets no scene.
        CAScene newScene = null;

        if (response["message"] != null && response["message"].ToString().Contains("completed"))
        {
            newScene = new CAScene();
            // Only the first entry of sequences is read; formats other than INTERSTITIAL and
            // REWARDED produce a CAScene with no details set.
            if (requestedAdType == AdFormat.INTERSTITIAL)
            {
                newScene.interstitialAndVideoDetails = new CAInterstitialMediationDetails();
                newScene.interstitialAndVideoDetails.networkList = new AdNetworkNameInterstitial[response["sequences"][0]["interstitialAndVideo"].Count];
                for (int i = 0; i < response["sequences"][0]["interstitialAndVideo"].Count; i++)
                {
                    // Each adID integer is cast straight to the enum in server order; adIDs 3 then
                    // 1 give a two-entry list holding those values.
                    newScene.interstitialAndVideoDetails.networkList[i] = (AdNetworkNameInterstitial)response["sequences"][0]["interstitialAndVideo"][i]["adID"].AsInt;
                }
            }
            else if (requestedAdType == AdFormat.REWARDED)
            {
                newScene.rewardedVideoDetails = new CARewardedVideoMediationDetails();
                newScene.rewardedVideoDetails.networkList = new AdNetworkNameRewardedVideo[response["sequences"][0]["rewardedVideo"].Count];
                for (int i = 0; i < response["sequences"][0]["rewardedVideo"].Count; i++)
                {
                    newScene.rewardedVideoDetails.networkList[i] = (AdNetworkNameRewardedVideo)response["sequences"][0]["rewardedVideo"][i]["adID"].AsInt;
                }
            }
        }
        return newScene;
    }

    #endregion

    #endregion
}
