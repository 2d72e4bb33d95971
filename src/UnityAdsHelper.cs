using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded ad for the LV12 ad box. A finished ad pays the ad point through the
/// MoneyBoxController on "GS".
/// </summary>
public class UnityAdsHelper : MonoBehaviour
{
    public void ShowRewardedAd()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            GameObject.Find("GS").GetComponent<MoneyBoxController>().UadSucce();
        }
    }
}
