/*
 * Adds one copy of the first child pipe piece below the original, at a depth of the piece's height
 * times the current score. It can also remove the added pieces one second after being asked. Start
 * runs the extension once, so the copy's depth follows ScoreManager.score at that moment.
 */
using System.Collections;
using UnityEngine;


namespace Soomla.Store.SausageDogDiving {
public class pipeExtend : MonoBehaviour {

	// Use this for initialization
	void Start () {
        extendPipe();
	}

    public void extendPipe() {
        GameObject original = transform.GetChild(0).gameObject;

        float height = original.GetComponent<Renderer>().bounds.size.y;
        int score = ScoreManager.score;
        // For example, a piece 2 units tall with a score of 5 puts the copy 10 units below the
        // original; a score of 0 puts it on the original.
        Vector3 newPos = new Vector3(original.transform.position.x, original.transform.position.y - (height*score), original.transform.position.z);
        GameObject newObj = Instantiate(original, newPos, original.transform.rotation) as GameObject;
        // Lightmap index and offset are copied so the clone uses the same baked lighting as the
        // original.
        newObj.GetComponent<Renderer>().lightmapIndex = original.GetComponent<Renderer>().lightmapIndex;
        newObj.GetComponent<Renderer>().lightmapScaleOffset = original.GetComponent<Renderer>().lightmapScaleOffset;
        newObj.transform.parent = this.transform;
        newObj.transform.localScale = original.transform.localScale;
    }

    public void removePipes() {
        StartCoroutine("removePipesFunc");
    }

    private IEnumerator removePipesFunc() {
        yield return new WaitForSeconds(1f);

        int childCount = transform.childCount;

        // The loop starts at 1 so child 0, the original piece, is kept; the count is read once
        // before any Destroy.
        for (int i = 1; i < childCount; i++) {
            GameObject pipeChild = transform.GetChild(i).gameObject;
            Destroy(pipeChild);
        }
    }
}
}
