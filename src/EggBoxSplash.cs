/*
 * Plays a timed splash animation. After three seconds, runEatAnim tilts the boxtop child open.
 * runToungeAnim then grows a line from tounge toward words, tweens words back to tounge, and
 * shrinks the line vertex by vertex before snapping words away and closing the lid. The two
 * coroutines share x as their step counter.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EggBoxSplash : MonoBehaviour {

	private GameObject boxTop;
	private GameObject tounge;
	private GameObject words;
	private LineRenderer linerend;
	private bool linerendered;
	private Animator anim;
	/// <summary>
	/// Starting at 1000 keeps the tongue loop from running unless runEatAnim has reset x to 0
	/// first.
	/// </summary>
	private int x=1000;

	void Awake() {
		linerendered = false;
	}

	// Use this for initialization
	void Start () {
		boxTop = transform.FindChild ("boxtop").gameObject;
		tounge = transform.FindChild ("tounge").gameObject;
		words = transform.FindChild ("words").gameObject;
		linerend = tounge.GetComponent<LineRenderer> ();
		anim = GetComponentInChildren<Animator> ();
		anim.speed = 4f;
		StartCoroutine (runEatAnim ());
		StartCoroutine (runToungeAnim ());
	}
		

	IEnumerator runEatAnim(){

		yield return new WaitForSeconds (3);

		boxTop.transform.DOBlendableRotateBy (new Vector3 (60, 0, 0), .2f);
		x = 0;
	}

	IEnumerator runToungeAnim (){

		yield return new WaitForSeconds (3);

		// While growing, each step x adds vertex x at fraction x/10 of the way, so x=5 sits
		// halfway. At x=10, linerendered flips and x counts back down.
		while (x < 20) {
			
			if (x < 10 && !linerendered) {
				linerend.SetVertexCount(x+1);
				float newx = x * 1f;
				newx /= 10f;
				Vector3 lerped = Vector3.Lerp(tounge.transform.position, words.transform.position, newx);
				linerend.SetPosition(x, lerped);
				x++;
				yield return new WaitForSeconds (.1f);
			} else if (x >= 10 && !linerendered) {
				linerendered = true;

				words.transform.DOMove (tounge.transform.position, 1f);
				words.transform.DORotate (new Vector3(0,-90,290), 1f);
			}
				
			if (x > 0 && linerendered) {

				x--;
				linerend.SetVertexCount(x+1);

				yield return new WaitForSeconds (.1f);
			} else if (x <= 0 && linerendered) {

				words.transform.DOMove (new Vector3(.7f,-3,1.5f), .1f);
				boxTop.transform.DOBlendableRotateBy (new Vector3 (-60, 0, 0), .1f);

				break;
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
