/*
 * Shows a "DEMO" countdown on this object's Text. Once the time set in Awake passes, it sends
 * "SlayFromDemo" to heroObject and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoManager : MonoBehaviour {
    public float secondsAllowed;
    public float expireTime;

    public GameObject heroObject;

    void Awake ()
    {
		expireTime = Time.time + secondsAllowed;
    }
    
    // Update is called once per frame
    void LateUpdate () {
	    // An expireTime below 1 never expires, so a secondsAllowed of 0 turns the limit off.
	    if (expireTime >= 1 && Time.time >= expireTime) {
	        heroObject.SendMessage("SlayFromDemo");
	        GetComponent<DemoManager>().enabled = false;
	    } else {
	        float secondsLeft = expireTime - Time.time;
	        int mins = Mathf.FloorToInt(secondsLeft/60f);
	        // With 125.7 seconds left, mins is 2 and secs is 5, which shows as "2:05".
	        int secs = Mathf.FloorToInt(secondsLeft - 60*mins);
	        string x = secs.ToString();
	        if (secs < 10) {
	            x = "0" + secs;
	        }
	        GetComponent<Text>().text = "DEMO\n" + "<size=16>"+mins + ":" + x+"</size>";
	    }
	}
}
