/*
 * Moves this rigidbody straight up with collisions off for 0.6 seconds, then turns collisions and
 * the collider back on. At 5 seconds it turns them off again and makes one diagonal step.
 */
using UnityEngine;
using DG.Tweening;


public class erruptionCube : MonoBehaviour {

    private Vector3 movement;
    private Rigidbody playerRigidBody;
    private bool isMoveUp = true;
    private float speed = 3f;

	// Use this for initialization
	void Start () {
        playerRigidBody = GetComponent<Rigidbody>();

        // Both timers run from Start: moveUp after 0.6 s and moveDown after 5 s.
        Invoke("moveDown", 5);

        Collider collider = GetComponent<Collider>();
        collider.enabled = false;
        playerRigidBody.detectCollisions = false;
        playerRigidBody.useGravity = true;
        Invoke("moveUp", 0.6f);
    }

    void Update() {
        if (isMoveUp) {
            // Only the direction counts, because Move normalizes it, so 1600 up becomes 3 units
            // per second.
            Move(0, 1600, 0);
        }
    }

    private void moveUp() {
        isMoveUp = false;
        Collider collider = GetComponent<Collider>();
        collider.enabled = true;
        playerRigidBody.detectCollisions = true;
        playerRigidBody.useGravity = true;
    }
    private void moveDown() {
        Collider collider = GetComponent<Collider>();
        collider.enabled = false;
        playerRigidBody.detectCollisions = false;

        // A single call, so this is one frame's step (about 0.05 units at 60 fps), not a
        // continuous fall.
        Move(-300, -1000, 0);
    }

    private void Move(float v, float h, float x) {
        movement.Set (v, h, x);
        // For example, at 60 fps a step is 3 / 60 = 0.05 units along the normalized direction.
        movement = movement.normalized * speed * Time.deltaTime;
        playerRigidBody.MovePosition(transform.position + movement);
    }
}
