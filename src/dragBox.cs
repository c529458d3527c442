/*
 * Gives the dog a downward push when it enters this trigger.
 */
using UnityEngine;

public class dragBox : MonoBehaviour {

    public GameObject dog;
    private bool moveDog;
    private Rigidbody playerRigidBody;
    private float smooth = 0.1f;


	// Use this for initialization
	void Start () {
        playerRigidBody = dog.GetComponent<Rigidbody>();	
	}

    void OnTriggerEnter(Collider other) {
        // Gravity is turned on and a single force of 200 is added downward; the dog field must be
        // assigned for Start to find its rigidbody.
        if (other.gameObject.tag == "Dog") {
            playerRigidBody.useGravity = true;
            playerRigidBody.AddForce(0, -200, 0);
        }
    }


}
