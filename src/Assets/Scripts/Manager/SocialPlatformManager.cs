/*
 * Persistent singleton for Google Play Games. Start activates the platform and signs the user in
 * if needed, and the other methods report leaderboard scores and achievement progress or open the
 * native UIs. Every report is sent only while the local user is authenticated and is dropped
 * without notice otherwise; report results are only logged or ignored.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Percent.Event;

public class SocialPlatformManager : MonoBehaviour {
    /// <summary>
    /// Play Games identifiers; this class reads BEST_SCORE_LEADER_BOARD and the three BESTSTAGE
    /// ids.
    /// </summary>
    public const string BEST_SCORE_LEADER_BOARD =
        "CgkI9MGkiugTEAIQAw";

    public const string ACHIEVEMENT_CLEARBOSS_PROTEIN =
            "CgkI9MGkiugTEAIQEQ";
 
    public const string ACHIEVEMENT_CLEARBOSS_GUNSLINGER =
            "CgkI9MGkiugTEAIQEg";
 
    public const string ACHIEVEMENT_BESTSTAGE_10 =
            "CgkI9MGkiugTEAIQBA";
 
    public const string ACHIEVEMENT_BESTSTAGE_50 =
            "CgkI9MGkiugTEAIQBQ";  

    public const string ACHIEVEMENT_BESTSTAGE_100 =
            "CgkI9MGkiugTEAIQBg";  

    private static SocialPlatformManager sInstance = null;

    public SocialPlatformManager() {

    }

    public static SocialPlatformManager Instance {
        get {return sInstance;}
        private set {}
    }

    void Awake() {
        if( sInstance == null ) {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            // The duplicate's whole GameObject is destroyed, and the return skips the rest of
            // Awake.
            Destroy (this.gameObject); 
            return;
        }
    }

    private void Start() {
        PlayGamesPlatform.Activate();

        // The sign-in outcome is only logged, and nothing retries on failure.
        if(!Social.localUser.authenticated) {
            Social.localUser.Authenticate((bool success) => {
                if(success) {
                    Debug.Log("GPGS Login yesyes");
                } else {
                    Debug.Log("GPGS Login nonono");
                }
            });
        }
    }

    private void HandleAuthenticated(bool success) {
        if(success == true) {
            Debug.Log("**** Handle Authenticated Success" + success);
        } else {
            Debug.Log("**** Handle Authenticated FAILED" + success);
        }
    }

    public void StageReport(int score) {
        // An int argument binds to the int overload, so no float conversion happens.
        LeaderBoardReport(score);
    }

    /// <summary>
    /// Scales by 10 to the power demical before reporting. For example, score 3.5 with demical 2
    /// gives pow 100 and reports 350; the long cast truncates any remaining fraction. A demical of
    /// zero or less leaves pow at 1.
    /// </summary>
    public void LeaderBoardReport(float score, int demical = 0) {
       int pow = 1;
        for(int i = 0; i < demical; i++) {
            pow *= 10;
        }

        Debug.Log("LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(BEST_SCORE_LEADER_BOARD, (long)(score * pow));
    }

	/// <summary>
	/// Same scaling for ints: for example, 42 with demical 1 reports 420. score * pow is computed
	/// as int and only then widened to long.
	/// </summary>
	public void LeaderBoardReport(int score, int demical = 0) {
        int pow = 1;
        for(int i = 0; i < demical; i++) {
            pow *= 10;
        }
        
        Debug.Log("LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(BEST_SCORE_LEADER_BOARD, score * pow);
    }

    public void ReportLeaderBoardScore(string leaderboardID, long score) {
		if (Social.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ReportScore(score, leaderboardID, (bool success) => {
				if (success) { 
					Debug.Log("****GoogleplayService Leaderboard Report Success****");
				} else {
					Debug.Log("****GoogleplayService Leaderboard Report Failed****");
				}
			});
		}
    }

    public void BestStageAchievement(int num) {
        string achievementKey = string.Empty;

        // Only 10, 50 and 100 map to an id. Any other value leaves the key empty and returns
        // without reporting.
        switch(num) {
            case 10:
                achievementKey = ACHIEVEMENT_BESTSTAGE_10;
                break;
            case 50:
                achievementKey = ACHIEVEMENT_BESTSTAGE_50;
                break;
            case 100:
                achievementKey = ACHIEVEMENT_BESTSTAGE_100;
                break;
            default:
                break;
        }

        if(achievementKey == string.Empty) {
            return;
        }

        // A progress of 100.0 reports the achievement as fully complete.
        ReportAchievementProgress(achievementKey, 100.0);
    }    

    public void ReportAchievementProgress(string achievementId, double progress) {
        if(Social.localUser.authenticated) {
            // The callback ignores the result.
            PlayGamesPlatform.Instance.ReportProgress(achievementId, progress, (bool success) => {
            });
        }
    }

    private void HandleAchieVEmentReported(bool success) {
        if(success == true) {
            Debug.Log("**** HandleAchieVEmentReported Success" + success);
        } else {
            Debug.Log("**** HandleAchieVEmentReported FAILED" + success);
        }
    }

    private void HandleProgressReported(bool success) {
    }

    public void ShowAchievements() {
        if(Social.localUser.authenticated) {
            Social.ShowAchievementsUI();
        } else {
            // When the user is not signed in, this only starts authentication. The UI is not shown
            // afterwards, so the caller has to invoke it again.
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }

    public void ShowLeaderBoard() {
        if(Social.localUser.authenticated) {
            Social.ShowLeaderboardUI();
        } else {
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }

    private System.Text.StringBuilder sb = new System.Text.StringBuilder();
}
