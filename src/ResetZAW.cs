/*
 * Stores its starting local pose in Awake so that Zaw_Reset can restore it when RoadManager reuses
 * the road piece. It adds add_Oil to PlayerLife.life on the first collision with a Player-tagged
 * object after each reset.
 */
using UnityEngine;

public class ResetZAW : MonoBehaviour {

    private Vector3 _self_V;
    private Quaternion _self_R;
    private bool Peng_zaw = false;

    public int add_Oil;

    void Awake() {
        _self_V = transform.localPosition;
        _self_R = transform.localRotation;
    }

    public void Zaw_Reset() {
        Peng_zaw = false;
        GetComponent<Rigidbody>().isKinematic = true;
        transform.localPosition = _self_V;
        transform.localRotation = _self_R;
        GetComponent<Rigidbody>().isKinematic = false;
    }

    void OnCollisionEnter (Collision other) {
        if (other.transform.tag != "Player") {
            return;
        }
        if (Peng_zaw == true) {
            return;
        }
        PlayerLife.life += add_Oil;
        Peng_zaw = true;
        return;
    }
}
