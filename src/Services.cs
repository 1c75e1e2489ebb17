/*
 * Handles Google Play Games sign-in and one leaderboard. Start activates the platform, and opening
 * the leaderboard signs the player in first when needed.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
public class Services : MonoBehaviour {
    private string leaderboard = "YOUR_LEADERBOARD_ID";
    private static System.Action<bool> na;
    void Awake()
    {
    }
    void Start()
    {
        //init google services    
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    // Update is called once per frame
    void Update()
    {
    
    }
    /// <summary>
    /// When sign-in succeeds and isShowLeaderboard is true, it calls showLeaderBoardNow again,
    /// which now takes the signed-in branch.
    /// </summary>
    void LoginGameService(bool isShowLeaderboard)
    {
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                if (isShowLeaderboard)
                {
                    showLeaderBoardNow();
                }
                Debug.Log("You've successfully logged in");
            }
            else
            {
                Debug.Log("Login failed for some reason");
            }
        });
    }
    /// <summary>
    /// Does nothing when the player is not signed in. The report's result is ignored.
    /// </summary>
    public void sendScoreToLeaderBoard(int scoreInGame)
    {
        if (Social.localUser.authenticated){
            Social.ReportScore(scoreInGame, leaderboard,
            (bool success) => {
            });
        }
    }
    /// <summary>
    /// The score saved under the "Score" PlayerPrefs key is reported before the leaderboard UI
    /// opens.
    /// </summary>
    public  void showLeaderBoardNow()
    {
        if (Social.localUser.authenticated)
        {
            sendScoreToLeaderBoard(PlayerPrefs.GetInt("Score"));
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
        }
        else
        {
            LoginGameService(true);
        }
    }
}
