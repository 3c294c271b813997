/*
 * Holds a placeholder name with separate interstitial and rewarded load states, both starting
 * Idle.
 */
using UnityEngine;

public class RTBScene
{
    
    public PlaceholderName placeholderName;

    public RequestState interstitialLoadState = RequestState.Idle;

    public RequestState rewardedLoadState = RequestState.Idle;

    public RTBScene(PlaceholderName p)
    {
        placeholderName = p;
    }

    /// <summary>
    /// Any format other than INTERSTITIAL returns the rewarded state.
    /// </summary>
    public RequestState getSceneState(AdFormat requestedAdType)
    {
        if (requestedAdType == AdFormat.INTERSTITIAL)
        {
            return interstitialLoadState;
        }
        else
        {
            return rewardedLoadState;
        }
    }
}
