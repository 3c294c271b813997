/*
 * Sends RTB ad requests through the host, with the loopback server answering for the ad endpoint.
 * The tests check the compressed request body, how an answer fills the manager's last scene, last
 * outcome and session token, and which answers count as failures.
 */
using System.Text;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class RtbTests : Play
{
    /// <summary>
    /// Every request in these tests goes to this URL; a test that sets no route gets 404.
    /// </summary>
    const string Url = "http://rtb.ads.example/api/1";
    /// <summary>
    /// One sequence with two interstitial ids and one rewarded id, so the list each format receives
    /// can be told apart.
    /// </summary>
    const string Answer = "{\"message\":\"request completed\",\"sessionToken\":\"token-7\",\"sequences\":[{\"interstitialAndVideo\":[{\"adID\":3},{\"adID\":5}],\"rewardedVideo\":[{\"adID\":8}]}]}";

    [Fact]
    public void ARequestPostsTheCompressedSceneAndHandsOnTheNetworkList()
    {
        PlayerPrefs.SetString("ConsoliAds_Region", "eu");
        Server.routes[Url] = ("", Encoding.ASCII.GetBytes(Answer));
        Run("rtb INTERSTITIAL 2 Default");
        // The posted body is compressed JSON, so it is unzipped before parsing; region comes from
        // the pref set above.
        JSONNode sent = JSON.Parse(CAAdnetworkUtils.UnZip(Server.posted[0]));
        Assert.Equal("{\"sdkVersion\":\"90\",\"region\":\"eu\",\"sceneID\":0,\"adType\":0}", sent.ToString());
        Assert.Equal("succeeded", RTBManager.Instance.lastOutcome);
        Assert.Equal(new[] { 3, 5 }, System.Array.ConvertAll(RTBManager.Instance.lastScene.interstitialAndVideoDetails.networkList, n => (int)n));
        Assert.Equal("token-7", PlayerPrefs.GetString("sessionToken"));
    }

    [Fact]
    public void AGzipAnswerIsUnzippedAndARewardedRequestGetsTheRewardedList()
    {
        // The body is stored compressed and flagged with a gzip header line, which ends in CRLF
        // because Server appends it as given.
        Server.routes[Url] = ("Content-Encoding: gzip\r\n", Encoding.ASCII.GetBytes(CAAdnetworkUtils.CompressJson(Answer)));
        Run("rtb REWARDED 1 Default");
        Assert.Equal(8, (int)RTBManager.Instance.lastScene.rewardedVideoDetails.networkList[0]);
        // A rewarded request fills only the rewarded details, and the interstitial details stay
        // null.
        Assert.Null(RTBManager.Instance.lastScene.interstitialAndVideoDetails);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("{\"message\":\"no fill\"}")]
    [InlineData("not json")]
    public void AnErrorOrAnotherAnswerFailsTheRequest(string answer)
    {
        // A null answer leaves no route, so the request gets 404; the other two return 200 with a
        // body the manager must reject.
        if (answer != null) Server.routes[Url] = ("", Encoding.ASCII.GetBytes(answer));
        // Cleared first so a failed outcome cannot come from an earlier request.
        RTBManager.Instance.lastOutcome = null;
        Run("rtb INTERSTITIAL 0 Default");
        Assert.Equal("failed", RTBManager.Instance.lastOutcome);
    }

    [Fact]
    public void TheSceneStateIsTheStateOfTheAskedFormat()
    {
        // Only the interstitial state is set, so the rewarded state stays at its default of Idle.
        RTBScene scene = new RTBScene(PlaceholderName.Default) { interstitialLoadState = RequestState.Requested };
        Assert.Equal(RequestState.Requested, scene.getSceneState(AdFormat.INTERSTITIAL));
        Assert.Equal(RequestState.Idle, scene.getSceneState(AdFormat.REWARDED));
    }
}
