/*
 * Keeps this object following the dog every frame. It snaps its grandparent to one of two fixed
 * local heights, depending on how close the dog is to the floor plane. It then slides the
 * grandparent in x and z by an offset that grows with the dog's height above it. Finally it gives
 * this object the dog's rotation under a parent tilted 40 degrees on x. Start must find the tagged
 * dog and the Plane child of MainGame before Update runs.
 */
using UnityEngine;
using DG.Tweening;


namespace Soomla.Store.SausageDogDiving {
public class projectorscript : MonoBehaviour {
    
    private GameObject dog;
    public Vector3 initialScale;
    public Vector3 initialPos;
    private FireDog dogscript;
    private GameObject floor;

    // Use this for initialization
    void Start() {
        dog = GameObject.FindGameObjectWithTag("Dog");
        dogscript = dog.GetComponent<FireDog>();
        initialScale = transform.lossyScale;
        // Local height the grandparent uses while the dog is 10 or more units from the floor.
        initialPos = new Vector3(0, -226.68f, 0);
        floor = GameObject.FindGameObjectWithTag("MainGame").transform.FindChild("Plane").gameObject;  
    }

    void Update() {
        float dist = Vector3.Distance(floor.transform.position, dog.transform.position);
        // Within 10 units of the floor, the grandparent drops to local y -227.05, 0.37 below the
        // usual -226.68. The x and z set here are overwritten just below.
        if (dist < 10) {
            transform.parent.parent.localPosition = new Vector3(0, -227.05f, 0);
        }
        else {
            transform.parent.parent.localPosition = new Vector3(0, initialPos.y, 0);
        }

        // A quarter of the dog's height above the grandparent. For example, a dog 8 units above
        // gives 2, which places the grandparent 2 units along x and 2.7 along z from the dog.
        float yPos = (dog.transform.position.y - transform.parent.parent.position.y) / 4;

        transform.parent.parent.position = new Vector3(
                dog.transform.position.x + yPos,
                transform.parent.parent.position.y,
                dog.transform.position.z + (yPos * 1.35f)
        );

        // The parent's rotation is zeroed first, so setting this object's world rotation to the
        // dog's gives it exactly the dog's rotation locally. Tilting the parent to 40 degrees
        // afterwards carries this object with it, giving the dog's rotation under that tilt.
        transform.parent.eulerAngles = Vector3.zero;
        transform.eulerAngles = new Vector3(dog.transform.eulerAngles.x, dog.transform.eulerAngles.y, dog.transform.eulerAngles.z);
        transform.parent.eulerAngles = new Vector3(40f, 0, 0);

    }

    void UpdateOld() {
        if (dogscript.addedForce && !ScoreManager.gameOver) {
            if (dog.transform.localPosition.y < -225) {
                transform.parent.localPosition = new Vector3(0, -227.05f, 0);
            }

            float yPos = (dog.transform.position.y - transform.parent.position.y) / 4;

            float xRot = Mathf.Abs(dog.transform.localEulerAngles.y - 180f);
            float constant = (xRot / 100f) - 0.7f; //This constant increases practically as dog facing top of screen
            transform.parent.position = new Vector3(
                    dog.transform.position.x + constant + (yPos/1.5f),
                    transform.parent.position.y,
                    dog.transform.position.z + (yPos * 1.35f)
            );

            float angle = 0f;
            if (dog.transform.localEulerAngles.y < 180f) {
                angle = dog.transform.localEulerAngles.y - dog.transform.localEulerAngles.z;
            }
            else {
                angle = dog.transform.localEulerAngles.y + dog.transform.localEulerAngles.z;
            }

                transform.localEulerAngles = new Vector3(
                        transform.localEulerAngles.x,
                        angle,
                        transform.localEulerAngles.z
                );

            //Height dependant
            float zRot = dog.transform.localEulerAngles.z;
            float scaleRot = initialScale.x;

            zRot -= 90f;
            if (zRot < 90f) {

            }
            else if (zRot < 180f) {
                zRot = 90f - (zRot - 90f);
            }
            else if (zRot < 270f) {
                zRot -= 180f;
            }
            else if (zRot < 360f) {
                zRot = 90f - (zRot - 270f);
            }

            scaleRot = zRot / 300f;

            yPos /= 3;

            float scaleVal = Mathf.Abs(initialScale.x * scaleRot);

            if (scaleVal < 0.1f) {
                scaleVal = 0.1f;
            }

            transform.localScale = new Vector3(scaleVal, initialScale.y, initialScale.z);
        }
        else {
            transform.parent.position = new Vector3(-1000, initialPos.y, dog.transform.parent.position.z);
        }
    }
}
}
