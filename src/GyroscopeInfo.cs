using UnityEngine;
using UnityEngine.UI;

public class GyroscopeInfo : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Attitude gives live readings only after the gyroscope is enabled.
        Input.gyro.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
	    Text text = GetComponent<Text>();
        text.text = Input.gyro.attitude.y.ToString();
	}
}
