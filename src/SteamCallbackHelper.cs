/*
 * Declares enums for Game Center and iOS store values. SteamCallbackHelper looks up a fixed list
 * of Steam leaderboards by name, one at a time, and relays the completion of score uploads.
 * OnEnable fills the name queue, creates both call results and starts the first lookup. Each board
 * that is found is appended to leaderboards, and the next lookup is scheduled half a second later,
 * so list positions follow queue order. LeaderboardSubmissionHelper indexes leaderboards by
 * position and passes its upload handles to m_LeaderboardScoreUploaded, whose callback clears that
 * helper's submitting flag.
 */
using UnityEngine;
using Steamworks;
using System.Collections.Generic;

public enum GCBoardTimeSpan
{
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}

public enum GCCollectionType
{
	FRIENDS = 0,
	GLOBAL = 1
}

public enum GameCenterDataSendType
{
   RELIABLE,
   UNRELIABLE
}

public enum IOSDateTimePickerMode {
	Time = 1,
	Date = 2,
	DateAndTime = 3,
	CountdownTimer = 4	
}

public enum IOSDialogResult {
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4
}

public enum IOSGalleryLoadImageFormat {
	PNG = 0,
	JPEG = 1
}

public enum IOSTransactionErrorCode
	{
		SKErrorUnknown = 0,
		SKErrorClientInvalid = 1,
		SKErrorPaymentCancelled = 2,
		SKErrorPaymentInvalid = 3,
		SKErrorPaymentNotAllowed = 4,
		SKErrorStoreProductNotAvailable = 5
	};

	public enum InAppPurchaseState
	{
		Purchased = 0,
		Failed = 1,
		Deferred = 2,
		Restored = 3
	};

	public enum iAdGravity
	{
		TOP = 0,
		BOTTOM = 1
	}

public class SteamCallbackHelper : MonoBehaviour
{
    public bool submittingToStandardLeaderboard;
    public bool submittingToMonthlyLeaderboard;
    public bool submittingToSpeedrunLeaderboard;

    public int speedrunLeaderboardNumber;
    public int standardLeaderboardScore;
    public int monthlyLeaderboardScore;
    protected CallResult<LeaderboardFindResult_t> m_LeaderboardFindResult;
    public CallResult<LeaderboardScoreUploaded_t> m_LeaderboardScoreUploaded;
    
    /// <summary>
    /// Index i holds the handle of the i-th name. A failed lookup stops the chain, so later names
    /// are never fetched and their indexes stay out of range.
    /// </summary>
    public List<SteamLeaderboard_t> leaderboards = new List<SteamLeaderboard_t>();
    public List<string> leaderboardNamesToFetch = new List<string>();

    /// <summary>
    /// When Steam is not initialized, nothing is queued and both call results stay unset.
    /// </summary>
    void OnEnable()
	{
		if(SteamManager.Initialized)
		{
            //The steam names of the leaderboards
		    leaderboardNamesToFetch.Add("StandardRoomsCleared");
            leaderboardNamesToFetch.Add("10RoomSpeedrun");
            leaderboardNamesToFetch.Add("20RoomSpeedrun");
            leaderboardNamesToFetch.Add("30RoomSpeedrun");
            leaderboardNamesToFetch.Add("40RoomSpeedrun");
            leaderboardNamesToFetch.Add("50RoomSpeedrun");
            leaderboardNamesToFetch.Add("60RoomSpeedrun");
            leaderboardNamesToFetch.Add("MonthlyLeaderboard_2015-05");

            //Setup the leaderboards and pop in the first fetching call
		    m_LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
		    m_LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
		    Debug.Log("Callbacks have been set");
		    FetchNextLeaderboard();
		}
	}

    //Starts a call to fetch the next leaderboard
    void FetchNextLeaderboard()
    {
        if (leaderboardNamesToFetch.Count > 0)
        {
            string name = leaderboardNamesToFetch[0];
            // The name is removed before the request, so each name is asked for once.
            leaderboardNamesToFetch.RemoveAt(0);
            Debug.Log("Fetching leaderboard name " + name);

            SteamAPICall_t handle = SteamUserStats.FindLeaderboard(name);
            m_LeaderboardFindResult.Set(handle);
        }
    }

    //Called by a callback, will save off the leaderboard found and then will schedule the fetching of the next leaderboard name after a short time passes
    void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        // A nonzero m_bLeaderboardFound means the board exists, and its handle is then usable for
        // uploads.
        if (pCallback.m_bLeaderboardFound > 0)
        {
            leaderboards.Add(pCallback.m_hSteamLeaderboard);
            Debug.Log("Successfully retrieved Leaderboard #" + (leaderboards.Count-1));
            // Invoke by name calls FetchNextLeaderboard on this component after 0.5 seconds, which
            // carries the chain on.
            Invoke("FetchNextLeaderboard", 0.5f);
        }
        else
        {
            Debug.LogWarning("Leaderboard not found :(");
        }
    }

    //Called by a callback, will tell the leaderboard submission helper that it is now okay to submit another leaderboard
    void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
    {
        if (pCallback.m_bSuccess > 0)
        {
            // IndexOf gives the board's position in leaderboards, or -1 if the handle is not in
            // the list.
            Debug.Log("Score submitted to Leaderboard #" + leaderboards.IndexOf(pCallback.m_hSteamLeaderboard) + " okay!");
        }
        else
        {
            Debug.Log("Error submitting score");
        }
        // This runs on success and failure alike, so one failed upload doesn't stall the queue.
        GameObject.FindWithTag("LeaderboardSubmissionHelper").GetComponent<LeaderboardSubmissionHelper>().Invoke("SetSubmittingToFalse", 0.5f);
    }
}
