using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The rewarded video offered at game over: watched to the end, it closes the game-over screens and
/// gives the clock extraSeconds.
/// </summary>
public class UnityAds : MonoBehaviour {

    public static UnityAds instance;
    public static bool isReady;
    public string gameId = "YOUR_UNITY_ADS_GAME_ID";
    public string placementId = "rewardedVideo";
    public float extraSeconds = 30;
    public GameController gameController;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Advertisement.Initialize(gameId);
    }

    void Update()
    {
        isReady = Advertisement.IsReady(placementId);
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady(placementId))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(placementId, options);
        }
    }

    // A skipped or failed video gives nothing.
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            gameController.GameOverScreen.active = false;
            gameController.GameOverScreenP.active = false;
            gameController.time = extraSeconds;
            gameController.gameIsRunning = true;
        }
    }
}
