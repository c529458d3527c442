/*
 * Runs a paid race: Run charges 100 coins, resets the finish line, and spawns up to eight racers
 * built from character prefabs the player does not own yet, one of them flagged as the winner.
 * Start loads those prefabs from Resources and publishes their count to ScoreManager. Update plays
 * a decaying shake on the buy button that DoShakeButton starts, and OnCollisionEnter stops any
 * colliding body dead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Collections.Generic;

namespace Soomla.Store.SausageDogDiving
{

public class RacingScript : MonoBehaviour {
	
	Vector3 canvasPos;
	Vector3 initialPos;

	//SHAKING
	public bool Shaking;
	float ShakeDecay;
	float ShakeIntensity;
	Vector3 OriginalPos;
	Quaternion OriginalRot;
	private GameObject playButton;
	private GameObject startButtonModel;

	// Dogs
	UnityEngine.Object[] dog;
	int cost = 100;

	public GameObject player;

 	private Vector3 initialCamPos;
	private Vector3 initialCamRot;

	// Use this for initialization
	void Start () 
	{
		// Loads every GameObject under a Resources folder named characters; the array order
		// decides which prefab the filter in Run skips.
		dog = Resources.LoadAll ("characters", typeof(GameObject));
		ScoreManager.charCount = dog.Length;

		initialPos = this.transform.position;
		playButton = GameObject.Find ("buyButton");

	}
	
	public void Exit()
	{
		Application.LoadLevel (0);
	}

	IEnumerator updateCoinsLabel() {
		yield return new WaitForSeconds (0.5f);
		Text coinsText = GameObject.FindGameObjectWithTag ("GOCoinsText").GetComponent<Text>();
		coinsText.text = StoreInventory.GetItemBalance ("currency_coins").ToString();
	}


	public void Run()
	{
		int coins = StoreInventory.GetItemBalance ("currency_coins");
		// With fewer coins than cost, nothing happens and no race starts.
		if (coins >= cost) 
		{
			// A leftover model under the player template is detached before Destroy, because
			// Destroy takes effect only at frame end and the template is cloned below in this same
			// call.
			if (player.transform.childCount > 0) {
				Transform dogInPod = player.transform.GetChild(0);
				dogInPod.SetParent (this.transform.parent);
				Destroy (dogInPod.gameObject);
			}
			StoreInventory.TakeItem("currency_coins", cost);
			StartCoroutine("updateCoinsLabel");

			GameObject finishLine = GameObject.Find("FinishLine");
			// Calls RaceWon.reset so the new race can produce a winner.
			finishLine.SendMessage("reset");

			GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
			initialCamPos = cam.transform.position;
			initialCamRot = cam.transform.localEulerAngles;
			
			// The loop below starts at index 1, so the first loaded prefab never races; a dog
			// qualifies only when its char_ item balance is 0, meaning the player has not won it.
			List<UnityEngine.Object> filteredDogs = new List<UnityEngine.Object>();

			// Filter dogs that haven't been unlocked to get a list of dogs to play with
			for (int iDog = 1; iDog < dog.Length; iDog++) {
				GameObject unlockableDog = dog.GetValue (iDog) as GameObject;
				int res = StoreInventory.GetItemBalance ("char_" + unlockableDog.transform.name);
				if (res == 0) {
					// Add to the list of dogs that will play
					filteredDogs.Add (unlockableDog);
				}
			}

			// Randomly pick a winner
			int winnerIndex = 0;
			// Random.Range with ints excludes the upper bound, so the winner is one of the first
			// eight filtered dogs, the ones actually spawned; with 5 dogs it is 0 to 4.
			if (filteredDogs.Count >= 8) {
				winnerIndex = UnityEngine.Random.Range (0, 8);
			} else {
				winnerIndex = UnityEngine.Random.Range (0, filteredDogs.Count);
			}

			// Instantiate new dogs to play with
			int nbDogs = 8;
			for (int iDog = 0; iDog < nbDogs; iDog++) {
				
				if (iDog < filteredDogs.Count) {
					GameObject unlockableDog = filteredDogs [iDog] as GameObject;

					// Lanes start 4 units left of this object and step 0.7, so eight dogs span x
					// offsets -4 to +0.9, raised 2 and set 8 back.
					Vector3 initialPos = new Vector3 (this.transform.position.x -4 + 0.7f*iDog, this.transform.position.y + 2f, this.transform.position.z - 8);
					GameObject nextDog = Instantiate (player, initialPos, this.transform.rotation) as GameObject;
					Rigidbody nextRigidBody = nextDog.GetComponent<Rigidbody> ();
					// Freezing all rotation axes keeps each racer upright while physics moves it.
					nextRigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

					GameObject dogModel = Instantiate (unlockableDog, new Vector3(0f, 0f, 0f), this.transform.rotation) as GameObject;

					// Copying the prefab name drops the (Clone) suffix, so RaceWon can read the
					// breed from this child and build its char_ id.
					dogModel.name = unlockableDog.name;
					dogModel.transform.SetParent (nextDog.transform);
					dogModel.transform.localPosition = new Vector3 (0, 0, 0);

					FireDog nextDogScript = nextDog.GetComponent<FireDog> ();

					nextDogScript.enabled = true;
					nextDogScript.isracing = true;

					// Only the dog at winnerIndex is flagged as winner; the flags are set before
					// setUpRace and startDogAnim run.
					if (iDog == winnerIndex) {
						nextDogScript.iswinner = true;
					} else {
						nextDogScript.iswinner = false;
					}

					nextDogScript.setUpRace ();
					nextDogScript.allowTouch = true;
					nextDogScript.startDogAnim ();

					// Each racer is removed 15 seconds after spawning, whether or not it finished.
					Destroy (nextDog, 15f);
				}
			}
			filteredDogs.Clear();
		}
		else
		{
		}

	}
	public void Finished()
	{
	}

	// Update is called once per frame
	void Update () {
		// Intensity falls by ShakeDecay each frame: starting at 0.118 and dropping 0.0115, it
		// stays positive for 11 frames, then the shake stops and Shaking is cleared.
		if (ShakeIntensity > 0)
		{
			playButton.transform.position = OriginalPos + Random.insideUnitSphere * ShakeIntensity;
			// Each quaternion component is offset by up to 0.2 times the current intensity, so the
			// jitter fades with it.
			playButton.transform.rotation = new Quaternion(
				OriginalRot.x + Random.Range(-ShakeIntensity,ShakeIntensity)*.2f,
				OriginalRot.y + Random.Range(-ShakeIntensity,ShakeIntensity)*.2f,
				OriginalRot.z + Random.Range(-ShakeIntensity,ShakeIntensity)*.2f,
				OriginalRot.w + Random.Range(-ShakeIntensity,ShakeIntensity)*.2f);
			ShakeIntensity -= ShakeDecay;
		}
		else if (Shaking)
		{
			Shaking=false;
		}
	}
	void OnCollisionEnter(Collision collision)
	{
		Collider collider = collision.collider;
		Rigidbody rigidBody = collider.attachedRigidbody;
		// Any body hitting this object loses all linear and angular velocity.
		rigidBody.velocity = new Vector3(0,0,0);
		rigidBody.angularVelocity = new Vector3(0,0,0);
	}

	public void DoShakeButton()
	{
		// The pose is captured here so Update jitters around it.
		OriginalPos = playButton.transform.position;
		OriginalRot = playButton.transform.rotation;

		ShakeIntensity = .118f;
		ShakeDecay = .0115f;
		Shaking=true;
	}
}
}
