/*
 * Anchors this object near the top-right screen corner, 60 units from the camera. Start places it
 * 10 units above that spot, and resetPos tweens it down into place.
 */
using UnityEngine;
using Soomla.Store;
using DG.Tweening;


public class coinPosScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 60));
        Vector3 newPos = new Vector3(topRight.x - 0.35f, topRight.y - 0.3f, topRight.z);
        transform.position = new Vector3(newPos.x, newPos.y + 10f, newPos.z);
	}

    public void resetPos() {
        mvPos();
    }

    void mvPos() {
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 60));

        // The target is converted into the parent's local space because DOLocalMove works in local
        // coordinates; the corner inset is 0.35 left and 0.3 down.
        Vector3 newPos = transform.parent.InverseTransformPoint(new Vector3(topRight.x - 0.35f, topRight.y - 0.3f, topRight.z));
        transform.DOLocalMove(newPos, 0.3f);
    }

}
