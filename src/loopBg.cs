/*
 * Recycles star background sprites once the score passes 50. A sprite that leaves view is moved
 * above its partner by a fixed gap, so each pair leapfrogs upward. The gap is 130 for the front
 * pair and 281 for the back pair.
 */
using UnityEngine;
using DG.Tweening;
using Soomla.Store.SausageDogDiving;


public class loopBg : MonoBehaviour {

    private float height;

    //Loop BG
    private GameObject starsfront1;
    private GameObject starsfront2;
    private GameObject starsback1;
    private GameObject starsback2;

	// Use this for initialization
	void Start () {
        height = GetComponent<SpriteRenderer>().bounds.size.y;

        starsfront1 = transform.parent.FindChild("stars_front1").gameObject;
        starsfront2 = transform.parent.FindChild("stars_front2").gameObject;
        starsback1 = transform.parent.FindChild("stars_back1").gameObject;
        starsback2 = transform.parent.FindChild("stars_back2").gameObject;
	}

    void OnBecameInvisible() {
        //Loop bg
        if (ScoreManager.score > 50) {
            Vector3 pos = starsfront1.transform.position;
            float yPos = 130f;
            // stars_front2 falls through to the default and stacks above stars_front1, while
            // stars_front1 stacks above stars_front2.
            if (name == "stars_front1") {
                pos = starsfront2.transform.position;
            }
            else if (name == "stars_back1") {
                pos = starsback2.transform.position;
                yPos = 281f;
            }
            else if (name == "stars_back2") {
                pos = starsback1.transform.position;
                yPos = 281f;
            }
            print(pos);

            float x = transform.position.x;
            // Only x is kept; y and z come from the partner. For example, a partner at y 40 puts a
            // front sprite at y 170.
            float y = pos.y + yPos;
            float z = pos.z;

            transform.position = new Vector3(x, y, z);
        }
    }
}
