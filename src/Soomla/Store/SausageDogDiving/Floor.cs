/*
 * Drives the floor the dog lands on: when the object tagged "Dog" hits it, a thud plays and,
 * unless the game is already over, the camera's CamScript is told and a coroutine returns the
 * parent to its start position and, a second later, raises the game-over notification and menu.
 * moveUp sometimes spawns a spinning coin under coinsHolder and reveals background pieces at set
 * scores. reset moves the camera back, destroys the coins and re-places the high-score mark.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using DG.Tweening;
namespace Soomla.Store.SausageDogDiving
{
	public class Floor : MonoBehaviour {

		public float moveUpDistance = 50.0f;
		public float moveUpSpeed = 3.0f;
		public Canvas GOCanvas;

		private bool shouldMoveUp = false;
		private Vector3 endPosition;
		private Vector3 startPosition;
		private Vector3 camStartPosition;
		public GameObject notificationController;
		public GameObject[] background;
		public GameObject menu;
		public GameObject coin;
		private int highScore;
		private GameObject center;
		private GameObject cam;
		private GameObject coinsHolder;
		private GameObject highScoreMark;
		private GameObject camera;
		private GameObject[] backGroundPeices;
		private GameObject trophy;
		private Vector3 trophyInitialPos;

		private AudioSource thudAudio;
		public AudioClip[] thuds;


		// Use this for initialization
		void Awake()
		{
			thudAudio = GetComponent<AudioSource> ();

			menu = GameObject.Find ("Menu");
			// DOTween initialization
			DOTween.Init();
			highScore = PlayerPrefs.GetInt ("highScore");
			center = GameObject.FindGameObjectWithTag ("center");
			coinsHolder = GameObject.FindGameObjectWithTag ("coinsHolder");
			camera = GameObject.FindGameObjectWithTag ("MainCamera");
			// Sorted by name so the indexes in moveUp follow name order; the search must come
			// before the loop below, since tag lookups only find active objects.
			backGroundPeices = GameObject.FindGameObjectsWithTag ("backGroundPeice").OrderBy(go=>go.name).ToArray();

			foreach(GameObject go in backGroundPeices)
			{
				go.SetActive (false);
			}
		
		}

		public void reset()
		{
			camStartPosition = new Vector3 (camera.transform.position.x, 23.4f, camera.transform.position.z);
			// cam is assigned in Start, so reset must not run before Start; cam and camera both
			// hold the MainCamera object.
			cam.transform.DOMove (camStartPosition, 0.3f, false);

			removeCoins ();
			// The mark is active only while setHighScore runs so GetComponentsInChildren, which by
			// default skips inactive objects, finds its text meshes.
			highScoreMark.SetActive (true);
			setHighScore ();
			highScoreMark.SetActive (false);

		}

		private void removeCoins()
		{

			// Kills every looping spin tween started by GenerateCoins before their coins are
			// destroyed.
			DOTween.Kill ("spincoin");
			int count = coinsHolder.transform.childCount;
			for (int i = 0; i < count; i++) {
				GameObject pin = coinsHolder.transform.GetChild (i).gameObject;
				Destroy (pin.transform.gameObject);
			}
		}
		private void setHighScore()
		{
			trophy.transform.position = trophyInitialPos;
			highScore = PlayerPrefs.GetInt ("highScore");
			// The mark sits one moveUpDistance per point above the parent: with distance 50, high
			// score 5 and parent y 0 it goes to 300. Scores of 2 or less leave it where it is.
			if (highScore > 2) 
			{
				highScoreMark.transform.position = new Vector3(highScoreMark.transform.position.x,
					transform.parent.position.y + (moveUpDistance * (highScore+1)),
					highScoreMark.transform.position.z);
				TextMesh[] tmArray = highScoreMark.GetComponentsInChildren<TextMesh>();
				foreach(TextMesh t in tmArray)
				{t.text = highScore.ToString();}

				GameObject balloons =  GameObject.FindGameObjectWithTag ("highScoreBalloons");
				MeshRenderer[] meshRenderers = balloons.GetComponentsInChildren<MeshRenderer>();

				foreach(MeshRenderer meshRenderer in meshRenderers)
				{meshRenderer.enabled = true;}
				
			}
		}
		void Start () 
		{	
			endPosition = new Vector3 (transform.parent.position.x,0,
				transform.parent.position.z);
			startPosition = new Vector3 (transform.parent.position.x, 
				transform.parent.position.y, transform.parent.position.z);
			cam = GameObject.FindGameObjectWithTag ("MainCamera");
			camStartPosition = cam.transform.position;
			// FindGameObjectWithTag only returns active objects, so the mark must be active when
			// Start runs; it is deactivated once its text is set.
			highScoreMark = GameObject.FindGameObjectWithTag ("highScoreMark");
			trophy = highScoreMark.transform.FindChild("trophy").gameObject;
			trophyInitialPos = trophy.transform.position;
			highScoreMark.SetActive (true);
			setHighScore ();
			highScoreMark.SetActive (false);
		}

		void GenerateCoins()
		{ 
			// Coins appear up to 4 units either side of center, 20 above it and offset 1 along z.
			float x = Random.Range(-4.0f,4.0f);
			Vector3 pos = new Vector3(center.transform.position.x + x, 
				center.transform.position.y + 20, 
				center.transform.position.z+1);
			GameObject newcoin =
				Instantiate(coin, pos, transform.rotation) as GameObject;
			GameObject child = newcoin.transform.FindChild ("newcoin").gameObject;
			child.transform.localEulerAngles = new Vector3 (90, 0.1f, 0);
			newcoin.transform.parent = coinsHolder.transform;
			Sequence mySequence = DOTween.Sequence();
			mySequence.SetId<Sequence> ("spincoin");
			mySequence.Append(child.transform.DORotate(new Vector3(90,360,0),1.5f,RotateMode.FastBeyond360).SetEase(Ease.Linear) );
			mySequence.SetLoops(-1);
			mySequence.Play();

		}

		public void moveUp () 
		{
			if (ScoreManager.gameOver == false) {
				// A float from 1 to 5 against a threshold of 4 spawns a coin on roughly a quarter
				// of calls.
				float chance = Random.Range (1.0f, 5.0f);
				if (chance >= 4.0f) {
					GenerateCoins ();
				
				}
			}

			// Each listed score reveals one background piece by its name-sorted index, so
			// backGroundPeices needs at least five entries.
			switch (ScoreManager.score) 
			{
			
			case 1: activateBgPeice(0); break;
			case 4: activateBgPeice(1); break;
			case 6: activateBgPeice(2); break;
			case 30: activateBgPeice(3); break;
			case 37: activateBgPeice(4); break;
			
			}
		}

		private void activateBgPeice(int num)
		{
			GameObject bgPeice = backGroundPeices[num];
			bgPeice.SetActive (true);
		}

		public void changeGameOverAlpha()
		{
			CanvasGroup CG = GOCanvas.GetComponent<CanvasGroup> ();
			Canvas c = GOCanvas.GetComponent<Canvas> ();
			CG.alpha = 0;
			c.enabled = false;
		}
		private void startGameOver()
		{
			CamScript camScript = camera.GetComponent<CamScript> ();
			camScript.GameOver ();
			StartCoroutine ("runGameOver");
		}

		void OnCollisionEnter(Collision collision)
		{
			Collider collider = collision.collider;
			if (collider.gameObject.tag == "Dog" && ScoreManager.scored != true )
			{
				if(!(thudAudio.isPlaying)){
					int rand = Random.Range (0, thuds.Length);
					thudAudio.clip = thuds [rand];
					thudAudio.Play ();
				}
				if(ScoreManager.gameOver != true)
				{
					startGameOver();
				}
				
				Rigidbody rigO = collider.gameObject.GetComponent<Rigidbody>();
				float angl = rigO.rotation.z;
				Debug.Log("angle is"+angl);
				// Physics.gravity is scene-wide, so this change affects every rigidbody, not just
				// the dog.
				if((angl < 2 && angl > 0) || (angl > -2 && angl < 0)){rigO.useGravity = true; Physics.gravity = new Vector3(0,-500.0f,0); rigO.AddForce(0,-300,0);
					
				}
			}
		}

		void OnTriggerExit (Collider other)
		{
			if(	other.gameObject.tag == "Dog")
			{
			}
		}

		public IEnumerator runGameOver()
		{
			transform.parent.DOMove(startPosition, 0.3f, false);
			yield return new WaitForSeconds (1.0f);
			// gameOver is only set after the wait, so collisions within that second can each start
			// this coroutine; this check lets just the first run the game-over steps.
			if (ScoreManager.gameOver != true) {
				GameObject[] planets = GameObject.FindGameObjectsWithTag ("newPlanet");
				foreach (GameObject planet in planets) {
					Destroy (planet);	
				}
				ScoreManager.gameOver = true;
				NotificationController script = notificationController.GetComponent<NotificationController> ();
				script.addGameOverNotification ();
				script.addBgDark ();
				MenuScript menuSc = menu.GetComponent<MenuScript> ();
				menuSc.runGameOver ();
			}
		}
	}
}
