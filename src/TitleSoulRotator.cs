/*
 * Every frame, places this object 60 pixels in from the screen's bottom-right corner, keeping its
 * Z. It also activates soul and spins itself around Z by speed degrees per second.
 */
using UnityEngine;

public class TitleSoulRotator : MonoBehaviour {
    public float speed;
    public GameObject soul;

    // Update is called once per frame
    void Update () {
	    Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - 60, 60, 0));
        Vector3 newPos = transform.position;
        newPos.x = worldPos.x;
        newPos.y = worldPos.y;
        transform.position = newPos;

        if (!soul.activeSelf) {
            soul.SetActive(true);
        }
        transform.Rotate(0,0,speed*Time.deltaTime);
    }
}
