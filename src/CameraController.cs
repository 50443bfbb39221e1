/*
 * Finds the Player-tagged object, places the camera 20 units behind it on z, then follows it at
 * that offset.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    private GameObject player;
    private Vector3 distant;

    void Awake() {
        player = GameObject.FindWithTag("Player");
        transform.position = player.transform.position + new Vector3(0f, 0f, -20f);
    }

    void Start() {
        // Stores the offset Awake set up so LateUpdate can keep it.
        distant = transform.position - player.transform.position;
    }

    void LateUpdate() {
        transform.position = player.transform.position + distant;
    }
}
