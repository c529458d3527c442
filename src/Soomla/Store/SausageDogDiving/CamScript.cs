using UnityEngine;
using DG.Tweening;

namespace Soomla.Store.SausageDogDiving
{
	public class CamScript : MonoBehaviour
	{
		GameObject player;
		GameObject tube;
		GameObject floor;
		GameObject aboveGround;
		public Vector3 initialPos;
		private Vector3 initialRot;

		private Color32  fogColor0;
		private Color32  fogColor1;
		private Color32  fogColor2;
		private Color32  fogColor3;
		private Color32[][] fogColors;
		private Color32  startColor;

		//Camera shake
		public bool Shaking;
		private float ShakeDecay;
		private float ShakeIntensity; 
		private Vector3 OriginalPos;
		private Vector3 OriginalRot;

		float posOffset;
		Rigidbody playerRigidbody;

		public bool moveToPosition;

		void Start()
		{
			fogColors = new Color32[4][];
			startColor = new Color32 (162, 131, 180, 255);
			// The first entry is the fog colour set in the scene, so the low-altitude fog matches
			// the scene until the camera climbs.
			Color32[] firstColors = new Color32[]{RenderSettings.fogColor, new Color32(207, 117, 249, 255), new Color32(31, 189, 189, 255),  new Color32 (82, 33, 186, 255)};
			fogColors [0] = firstColors;

			Application.targetFrameRate = 60;
			initialPos = new Vector3 (transform.position.x,23.4f,transform.position.z);
			initialRot = new Vector3 (transform.rotation.x,transform.rotation.y,transform.rotation.z);
			player = GameObject.FindGameObjectWithTag ("Dog");
			tube = GameObject.FindGameObjectWithTag ("scoreTrigger");
			floor = GameObject.FindGameObjectWithTag ("Floor");
			aboveGround = GameObject.Find ("aboveGround");

			// Distance from the floor to the camera's resting height of 23.4.
			posOffset = floor.transform.position.y-initialPos.y;

			playerRigidbody = player.GetComponent<Rigidbody> ();

			moveToPosition = false;

		}

		public void GameOver()
		{
			DOTween.Kill ("moveAbovePlayer");
			// The follow tween is killed first so it cannot fight the return to the resting
			// position.
			transform.DOMove (initialPos, 0.5f);
		}

		// Update is called once per frame
		void Update ()
		{
			//Keeps the camera from going below its starting height
			if (transform.position.y < initialPos.y) {
				// The follow tween is killed first; otherwise it would keep pulling the camera
				// below the clamp on later frames.
				DOTween.Kill ("moveAbovePlayer");
				transform.position = new Vector3 (transform.position.x, initialPos.y, transform.position.z);
			}

			Color32[] gameColors = fogColors [0];

			float firstStart = 20f;
			float secondStart = 50;
			float lastStart = 100f;
			float gap = 25;
			float index = 0;
			//Changes the fog's color depending on the camera's altitude so that the player don't see where th eground is
			//It also changes depending on if the game is in its first round or not, since the first round descends from a different point

			if (ScoreManager.isFirstRound && ScoreManager.score==0) {
				// In the opening round the lerp runs from the fog colour read at Start toward
				// startColor; Color32.Lerp clamps index to 0..1, so heights below 20 keep
				// gameColors[0] and heights at or above 45 give startColor.
				index =(transform.position.y - firstStart) / gap;
				Color32 lerpColor = Color32.Lerp (gameColors [0], startColor, index); 
				RenderSettings.fogColor = lerpColor;
			
			} else if(transform.position.y >= firstStart && transform.position.y < secondStart && ScoreManager.score>0){
				// Each band is 25 units wide, so y = 32.5 gives index 0.5, halfway between the two
				// colours.
				index =(transform.position.y - firstStart) / gap;
				Color32 lerpColor = Color32.Lerp (gameColors [0], gameColors [1], index); 
				RenderSettings.fogColor = lerpColor;
			}else if(transform.position.y >= secondStart && transform.position.y < lastStart && ScoreManager.score>0){
				// The band from 50 to 100 is 50 tall but gap is 25, so the blend reaches
				// gameColors[2] at 75 and holds it up to 100.
				index =(transform.position.y - secondStart) / gap;
				Color32 lerpColor = Color32.Lerp (gameColors [1], gameColors [2], index); 
				RenderSettings.fogColor = lerpColor;
			}else if(transform.position.y >= lastStart && !ScoreManager.isFirstRound){
				index = (transform.position.y - lastStart) / gap;
				Color32 lerpColor = Color32.Lerp (gameColors [2], gameColors [3], index); 
				RenderSettings.fogColor = lerpColor;
			}else{
				RenderSettings.fogColor = gameColors [0];
			}



			//Moves the fog's distance with the camera's altitude
			if (transform.position.y>35 && transform.position.y<340 && ScoreManager.score>0) {
				// Fog end grows with height, for example y = 100 gives 40 + 180 = 220.
				RenderSettings.fogEndDistance = 40 + transform.position.y*1.8f;
			} else if(transform.position.y>340 && ScoreManager.score>0){
				// Above 340 fog is switched off, and nothing in this class turns it back on.
				RenderSettings.fog = false;
			}


			//Keeps the camera above the sausage dog at a fixed height when it's not scoring and nor is above ground starting point.
			if (player.transform.position.y < (tube.transform.position.y - 0.5f)) {
				if (player.transform.position.y >  aboveGround.transform.position.y + 4 && !ScoreManager.scored) {
					Vector3 closePos = new Vector3 (player.transform.position.x,player.transform.position.y+13,player.transform.position.z);
					// A new 0.3 second tween is started every frame while the dog is in range,
					// each one aiming 13 units above the dog's current height.
					this.transform.DOMoveY (closePos.y, 0.3f).SetId ("moveAbovePlayer");
				} 
			}
			// Stops the follow once the dog is within 4 units of aboveGround, so the camera does
			// not track it down to the ground.
			if(player.transform.position.y<aboveGround.transform.position.y + 4){
				DOTween.Kill ("moveAbovePlayer");
			}
		}

		public void DoShake()
		{
		}
	}
}
