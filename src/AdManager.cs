using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded ad; a finished ad grants one escape from death.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    public int showAdsCount;

    void Awake()
    {
        if (instance != null) return;
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowRewardADS()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
            GameData.instance.savemode++;
    }
}
