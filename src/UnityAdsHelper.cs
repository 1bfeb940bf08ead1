using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a Unity Ads video. A video watched to its end pays 20 and shows the reward message; a skipped
/// or failed one pays nothing.
/// </summary>
public class UnityAdsHelper : MonoBehaviour
{
    public static void ShowAd(string placement)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(placement, options);
    }

    static void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            FindObjectOfType<PlayerManager>().Player_Cash += 20;
            FindObjectOfType<GamePlayController>().video_watched();
        }
    }
}
