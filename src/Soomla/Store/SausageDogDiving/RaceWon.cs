/*
 * Detects the first dog to reach the finish line trigger, awards that breed as a store item, shows
 * the character selection menu and turns to its page, then shrinks the winning model away. A
 * dogwon latch lets only one dog win until reset clears it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Soomla.Store.SausageDogDiving
{
public class RaceWon : MonoBehaviour 
{
	private BoxCollider col;
	Vector3 initialPos;
	private bool dogwon;
	private GameObject cam;
	private Vector3 initialCamPos;
	private Vector3 initialCamRot;
	private GameObject racetrack;
	private GameObject canvas;
	private int charNum;
	
	void Start() {	

		col = GetComponent<BoxCollider> ();
		DOTween.Init (); //initialize the DOTween library
		initialPos = this.transform.position;
		dogwon = false;

		cam = GameObject.FindGameObjectWithTag("MainCamera");
		initialCamPos = cam.transform.position;
		initialCamRot = cam.transform.localEulerAngles;

		racetrack = GameObject.FindGameObjectWithTag("Track");
		// Found while the menu is active: a tag lookup misses it once it is hidden.
		canvas = GameObject.FindGameObjectWithTag ("charSelectMenu");
	}
	
	void Update() {
	}

	void OnTriggerEnter(Collider other)
	{
		// Only the first collider tagged Dog counts; later dogs passing through are ignored while
		// the latch is set.
		if (!dogwon && other.tag == "Dog") {
			dogwon = true;


			// The winner's child 0 is the breed model, whose name RacingScript copies from the
			// prefab, so it matches the char_ item ids.
			GameObject dog = other.gameObject.transform.GetChild (0).gameObject;
			string breed = dog.transform.name;

			// charNum is reset here, and TryParse also yields 0 when the breed name is not
			// numeric.
			charNum = 0;
			// Dogs are numbered from 1 and the scroll snap's pages from 0, so dog N opens page N - 1.
			int.TryParse(breed, out charNum);
			Debug.Log(charNum);
			StoreInventory.GiveItem ("char_" + breed, 1);
			canvas.SetActive (true);
			// loadCharSelScene runs 0.3 seconds later, after the menu above is active, since its
			// tag lookups find only active objects.
			this.Invoke("loadCharSelScene",0.3f);

			dog.transform.parent = this.transform.parent; //detach from Finish Line
			racetrack.SetActive (false);
			// Rotate, move and shrink-to-zero tweens run together; the 0.5 second shrink matches
			// the Destroy delay below, so the model vanishes as the tween ends.
			dog.transform.DORotate(new Vector3(0,45,10), 0.1f);
			dog.transform.DOMove(new Vector3(-57.93f, -217.8836f, 2.906f), 0.5f);
			dog.transform.DOScale(new Vector3(0,0,0), 0.5f);
			// Disabling the dog's collider stops it from entering triggers again.
			other.enabled = false;
			Destroy (dog.gameObject, 0.5f);
		}
	}

	void moveCamBack() {
		GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
		cam.transform.DOMove(initialCamPos, 0.1f);
		cam.transform.DORotate(initialCamRot, 0.1f);
	}

	void loadCharSelScene()
	{
		GameObject buyBtn = GameObject.FindGameObjectWithTag ("buyButton");
		// SendMessage calls loadCharSelectScene on any script attached to the buy button object.
		buyBtn.SendMessage ("loadCharSelectScene");

		GameObject scrollSnap = GameObject.FindGameObjectWithTag ("scrollSnap");
		UnityEngine.UI.Extensions.HorizontalScrollSnap snapScript = scrollSnap.GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap> ();
		snapScript.SetPage (charNum - 1);
	}

	/// <summary>
	/// Clears the win latch so the next race can have a winner; RacingScript.Run calls it through
	/// SendMessage before spawning dogs.
	/// </summary>
	public void reset()
	{
		dogwon = false;
		col.enabled = true;
	}
}
}
