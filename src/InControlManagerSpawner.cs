/*
 * Spawns the prefab unless an object tagged InControlManager exists, then destroys its own object.
 */
using UnityEngine;

public class InControlManagerSpawner : MonoBehaviour
{

    public GameObject prefab;

    void Awake() {
		if (!GameObject.FindWithTag("InControlManager")) {
			Instantiate(prefab);
		}
		Destroy(this.gameObject);
    }

}
