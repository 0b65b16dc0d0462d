/*
 * Queues leaderboard scores and uploads them to Steam one at a time. AddScoreToSubmit appends to
 * the persistent tagged instance. When no upload is in flight, Update takes the oldest entry, sets
 * submitting and gives the Steam call handle to SteamCallbackHelper. That helper's upload callback
 * calls SetSubmittingToFalse half a second later, which lets the next entry go.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class LeaderboardSubmissionHelper : MonoBehaviour {
    public bool submitting = false;
    public List<LeaderboardScoreToSubmit> scoresToSubmit = new List<LeaderboardScoreToSubmit>();

	void Start () {
		// The check runs before this object tags itself, so the first instance finds none and
		// persists, and any later instance finds it and destroys itself.
		if (GameObject.FindGameObjectsWithTag("LeaderboardSubmissionHelper").Length > 0) {
	        Destroy(this.gameObject);
		} else {
		    DontDestroyOnLoad(this.gameObject);
		    this.gameObject.tag = "LeaderboardSubmissionHelper";
		}
	}

    public void SetSubmittingToFalse() {
        Debug.Log("submitting = false");
        submitting = false;
    }

    public static void AddScoreToSubmit(int leaderboardIndex, int score) 
    {
        // Without a SteamManager object or an initialized Steam, the score is discarded, not
        // queued.
        if (GameObject.FindWithTag("SteamManager") && SteamManager.Initialized)
        {
            LeaderboardSubmissionHelper helper = GameObject.FindWithTag("LeaderboardSubmissionHelper").GetComponent<LeaderboardSubmissionHelper>();
            LeaderboardScoreToSubmit toSubmit = new LeaderboardScoreToSubmit();
            toSubmit.leaderboardIndex = leaderboardIndex;
            toSubmit.score = score;
            helper.scoresToSubmit.Add(toSubmit);
        }
        
    }
	
	void Update () {
	    if (scoresToSubmit.Count > 0 && !submitting && SteamManager.Initialized) {
            submitting = true;
            LeaderboardScoreToSubmit toSubmit = scoresToSubmit[0];
            scoresToSubmit.RemoveAt(0);

	        Debug.Log("Submitting score of " + toSubmit.score + " to leaderboard " + toSubmit.leaderboardIndex);

	        SteamCallbackHelper helper = GameObject.FindWithTag("SteamCallbackHelper").GetComponent<SteamCallbackHelper>();

	        // An index outside the fetched boards drops the score. For example, index 5 when only
	        // boards 0 to 4 were found is dropped, and the flag clears at once so the next entry
	        // goes on the next frame.
	        if (toSubmit.leaderboardIndex < 0 || toSubmit.leaderboardIndex >= helper.leaderboards.Count) {
	            submitting = false;
	            return;
	        }
	        // KeepBest makes Steam keep the better of the stored score and this one.
	        SteamAPICall_t apiCall = SteamUserStats.UploadLeaderboardScore(helper.leaderboards[toSubmit.leaderboardIndex],
	            ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, toSubmit.score, null, 0);
	        helper.m_LeaderboardScoreUploaded.Set(apiCall);
	    }
	}
}
