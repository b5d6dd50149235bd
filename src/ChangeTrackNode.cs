/*
 * When a collider tagged Player enters, the current ground switches to route roadID first, and
 * then GroundManager resets the following map.
 */
using UnityEngine;

public class ChangeTrackNode : MonoBehaviour {
    public int roadID = 1;

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            GroundManager.Instance.curGround.SetTrackNode(roadID);
            GroundManager.Instance.ResetNextMapByChangeTrack();
        }
    }
}
