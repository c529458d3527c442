/*
 * Runs each shot of a round. It swaps in the equipped character model, picks a random side for the
 * cannon, drops the target tube to a random spot on a side of center set by the same choice,
 * swings and recoils the cannon, and then places the dog at the muzzle and hands it to FireDog
 * with physics back on. startCannon is the entry point and leads through hooverDog, or straight,
 * into loadCannon. loadCannon starts the startAddPlayer and setTubePos coroutines side by side,
 * and startAddPlayer chains playCannonAnim into addPlayer. Round progress is read from and written
 * to the static ScoreManager fields, and the side picked in loadCannon stays in right for every
 * later step.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 
using System;
using System.Timers;
using DG.Tweening;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Soomla;
using SmartLocalization;
using Heyzap;

namespace Soomla.Store.SausageDogDiving {
	public class CannonManager : MonoBehaviour
	{	
		GameObject mainGame;
		/// <summary>
		/// Tagged bird objects, hidden in Start and shown again only when startCannon runs a first
		/// round.
		/// </summary>
		GameObject[] birds; 
		public GameObject[] players; 
		public GameObject center;
		public GameObject tube;
		public GameObject cube ;
		public GameObject floor;
		public GameObject logo;
		public Canvas canvas;
		
		public float spawnTime = 5f; 
		public GameObject notificationController;
		public GameObject player;
		/// <summary>
		/// Side picked for the current shot in loadCannon. It decides whether the cannon is
		/// mirrored about center, which side of center the tube lands on, the cannon's facing and
		/// the dog's FireDog.isRight.
		/// </summary>
		bool right = true;
		GameObject dogObject;
		int spawnPointIndex;
		private Rigidbody body ;
		private Rigidbody tubeBody ;
		private Vector3 position;
		private Vector3 initialPos;
		private Vector3 movement;
		private Quaternion initialRot;
		private Vector3 floorPos;
		private Vector3 camPos;
		/// <summary>
		/// Height by which each scored shot lifts this object's parent and the camera in
		/// loadFloorScript.
		/// </summary>
		private float moveUpDistance = 5f;
		private bool firingCannon=false;
		private ParticleSystem gunParticles;

		private GameObject realTube;

		private ParticleSystem tubeParticles;
		private Animator floorAnim;
		private GameObject floorBottom;

		private GameObject cannon;

		private GameObject pipeExtender;

		private GameObject coinParticles;

		
		/// <summary>
		/// Landing spot for the tube, drawn again in setTubePos for each shot; its z is always 0.
		/// </summary>
		public Vector3 newTubePos;
		private AudioSource audio;
		private AudioSource tubeSmash;
		
		void Awake(){
			body = GetComponent<Rigidbody> ();	
			tubeBody = GetComponent <Rigidbody>();	
			// The first ParticleSystem on this object or its children, replayed at each shot in
			// addPlayer.
			gunParticles = GetComponentInChildren<ParticleSystem>();
			cannon = GameObject.FindGameObjectWithTag("Cannon");
			// Shot sound, played with a delay in addPlayer.
			audio = GetComponentInChildren<AudioSource>();
		}

		/// <summary>
		/// Parent's position at Start; loadFloorScript snaps the parent back to this y whenever the
		/// score is zero.
		/// </summary>
		private Vector3 moveUpStuffInitialPos;
		private GameObject cam;


		// Use this for initialization
		void Start(){
			DepthMask = GameObject.FindGameObjectWithTag("DepthMask");
			// FindGameObjectsWithTag returns only active objects, so the birds must be collected
			// here while still active, before they are hidden until a first round starts.
			birds = GameObject.FindGameObjectsWithTag("bird"); 
			foreach(GameObject b in birds){
				b.SetActive(false);
			}

			cam = GameObject.FindGameObjectWithTag("MainCamera");
			moveUpStuffInitialPos = this.transform.parent.position;;
			coinParticles = GameObject.FindGameObjectWithTag("coinParticles");

			HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", 0);
			// Only a completed rewarded ad grants coins: 20 particles start from the balance
			// before the reward, then the 20 coins are added to it.
			HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
				if ( adState.Equals("incentivized_result_complete") ) {

					CoinParticleScript script = coinParticles.GetComponent <CoinParticleScript>();
					ParticleSystem system = coinParticles.GetComponent <ParticleSystem>();
					// With a multiplier of 1, the coin label climbs by one per arriving particle
					// until it reaches the earlier balance plus 20.
					int multi = 1;
					int lol = 20;
					
					script.coinMultiplier = multi;
					script.totalParticleCount = lol;
					system.maxParticles = lol;
					system.emissionRate = lol;
					
					script.startPlaying();
					StoreInventory.GiveItem ("currency_coins", 20);
					
				}
				if ( adState.Equals("incentivized_result_incomplete") ) {
					// The user did not watch the ad.
					
				}
			};
			HZIncentivizedAd.SetDisplayListener( listener );







			pipeExtender = GameObject.FindGameObjectWithTag("pipeBottom");
			mainGame = GameObject.FindGameObjectWithTag("MainGame");



			floorBottom = GameObject.FindGameObjectWithTag("floorBottom");
			tubeSmash = floorBottom.GetComponentInChildren<AudioSource>();
			// GetComponentInChildren also checks this object itself. Reading Collider.material
			// gives the collider its own material instance, so zeroing friction here leaves any
			// shared physic material unchanged.
			Collider floorCollider = GetComponentInChildren<Collider>();
			floorCollider.material.dynamicFriction = 0f;
			floorCollider.material.staticFriction = 0f;
			// This pose is the base that loadCannon resets to before mirroring: x, z and rotation
			// come from it, while y follows the parent as it moves up.
			initialPos = transform.position;
			initialRot = transform.rotation;
			WorldCreation(); 

			CanvasManager csc = canvas.GetComponent<CanvasManager>();

			// FindChild searches only the tube's direct children for one named Tube.
			realTube = tube.transform.FindChild("Tube").gameObject;

			GameObject  tubeParti= GameObject.FindGameObjectWithTag("tubeParticles");
			tubeParticles = tubeParti.GetComponent<ParticleSystem>();

		}
		void WorldCreation(){		
		}
		
		public void startCannon(){
			// A rewarded ad is requested only when none is loaded, so later rounds do not fetch
			// again while one is waiting.
			if(!HZIncentivizedAd.IsAvailable()){
				HZIncentivizedAd.Fetch();
			}

			RenderSettings.fog = true;


			
			CanvasGroup cg = canvas.GetComponent<CanvasGroup>();
			cg.alpha = 1;

			pipeExtend script = pipeExtender.GetComponent<pipeExtend>();
			script.removePipes();


			// Sums the store balances of char_1 through char_N, where N is ScoreManager.charCount.
			// For example, balances 1, 0, 1, 0, 0 give 2.
			int totalUnlockedCharacters = 0;
			for(int jj = 1; jj <= ScoreManager.charCount; jj++) {
				string charID = "char_" + jj;
				
				bool isBought = StoreInventory.IsVirtualGoodEquipped(charID);
				int balance  = StoreInventory.GetItemBalance(charID); 

				totalUnlockedCharacters +=balance;

				// An equipped character's prefab is loaded from Resources at characters/<number>.
				// It replaces the first child under the Dog object, at zero local position and
				// rotation.
				if(isBought){

					//get the dog parent
					GameObject dog = GameObject.FindGameObjectWithTag("Dog");
					if(dog.transform.childCount > 0) {
						GameObject oldOne = dog.transform.GetChild(0).gameObject;
						Destroy(oldOne);
					}
					GameObject character = Instantiate(Resources.Load("characters/" + jj.ToString(), typeof(GameObject))) as GameObject;
					character.transform.SetParent(dog.transform);
					character.transform.localPosition = new Vector3(0f,0f,0f);
					character.transform.localEulerAngles = new Vector3(0f,0f,0f);
				}
			}
			ScoreManager.unlockedCharCount = totalUnlockedCharacters;



			// Reset before the branch below, because loadCannon stops early while gameOver is set,
			// and setTubePos and startAddPlayer both read score.
			ScoreManager.gameOver = false;
			
			ScoreManager.score = 0;
			
		
			
			Floor sc = floor.GetComponent<Floor> ();
			sc.reset ();
			
			animateFloor floorSc = floorBottom.GetComponentInChildren <animateFloor>();



			// Later rounds first sink the dog in hooverDog, which then calls loadCannon. The first
			// round plays the floor's opening animation and loads the cannon at once.
			if(!ScoreManager.isFirstRound){
				hooverDog();
			}else{
				floorSc.playFirst();
				loadCannon(); 
				cleanUpParticles();
						
				foreach(GameObject b in birds){
					b.SetActive(true);
				}
			}
			
		}
		
		
		/// <summary>
		/// Called at the start of every loadCannon. After a scored shot the parent jumps up by
		/// moveUpDistance at once (a 0s tween) while the camera follows over 0.5s. At score 0 the
		/// parent returns to its Start height: five scored shots leave it 25 above that height, and
		/// the next round undoes this.
		/// </summary>
		void loadFloorScript(){
			if(ScoreManager.score>0){
				Floor sc = floor.GetComponent<Floor> ();
				sc.moveUp();
				this.transform.parent.DOMoveY(this.transform.parent.position.y + moveUpDistance,0);
				cam.transform.DOMoveY(cam.transform.position.y + moveUpDistance, 0.5f);
			}else{
				this.transform.parent.DOMoveY(moveUpStuffInitialPos.y,0);

				
			}	
		}
		
		
		
		/// <summary>
		/// Turns off the dog's collider, gravity and FireDog so the tween can carry it 3 units
		/// below floorBottom in 0.3s without physics acting on it. loadCannon runs only after the
		/// move ends.
		/// </summary>
		void hooverDog(){
			
			GameObject dog = GameObject.FindGameObjectWithTag("Dog");
			GameObject dogParent = GameObject.FindGameObjectWithTag("Dog");
			Collider dogCollider = dogParent.GetComponent<Collider>();
			dogCollider.enabled = false;
			Rigidbody dogBody = dogParent.GetComponent<Rigidbody>();	
			dogBody.useGravity = false;
			FireDog script = dogParent.GetComponent <FireDog>();
			script.enabled = false;
			
			
			
			Vector3 floorBottomPos = new Vector3(floorBottom.transform.position.x, floorBottom.transform.position.y - 3f, floorBottom.transform.position.z);
			
			Sequence dogSequence = DOTween.Sequence();

					dogSequence.AppendCallback( () =>{
						cleanUpParticles();
					});
				dogSequence.Append( dog.transform.DOMove(
						floorBottomPos,
						0.3f
				)
						);
				dogSequence.AppendCallback( ()=> {
					loadCannon();
				});
			dogSequence.Play();
			
			
		}
		
		
		void cleanUpParticles(){
			TubeParticleScript particleScript = tubeParticles.GetComponent<TubeParticleScript>();
			particleScript.reset();
		}
		
		
		/// <summary>
		/// Every shot passes through here. When gameOver is set it only runs loadFloorScript.
		/// Otherwise it picks a side with even odds, puts the cannon back at its Start x, z and
		/// rotation, mirrors it if right is set, freezes the dog, and starts two coroutines that
		/// run in parallel.
		/// </summary>
		public void loadCannon(){



			loadFloorScript();
			if(ScoreManager.gameOver){
				//return without doing anything
			}else{
				right = true;
				right = UnityEngine.Random.value > 0.5f;
				transform.position = new Vector3(
						initialPos.x, 
						transform.position.y,
						initialPos.z);
				transform.rotation = initialRot;

				if(right){

					// Mirroring gives x' = 2·center.x − x; with center at 1 and the cannon at -3,
					// the cannon moves to 5.
					transform.position = new Vector3(
							center.transform.position.x-transform.position.x + center.transform.position.x,
							transform.position.y,
							transform.position.z);
				}
				
				
				
				// The dog stays without collider, gravity and FireDog until addPlayer has placed
				// it at the muzzle.
				GameObject dogParent = GameObject.FindGameObjectWithTag("Dog");
				Collider dogCollider = dogParent.GetComponent<Collider>();
				dogCollider.enabled = false;
				Rigidbody dogBody = dogParent.GetComponent<Rigidbody>();	
				dogBody.useGravity = false;
				FireDog script = dogParent.GetComponent <FireDog>();
				script.enabled = false;
				
				
				
				
				// Both coroutines are started by name, so these method names must not change.
				StartCoroutine("startAddPlayer");
				StartCoroutine("setTubePos");
			}



		}
		
		/// <summary>
		/// Disables the Animator on the object tagged MainCamera.
		/// </summary>
		void disableAnimator(){
			GameObject tube = GameObject.FindGameObjectWithTag("MainCamera");
			Animator anim = tube.GetComponent <Animator>();
			anim.enabled = false;
			
		}

		
		/// <summary>
		/// Stop before Play restarts the gun particles from the beginning even while they are still
		/// running.
		/// </summary>
		void addParticles(){
			gunParticles.Stop();
			gunParticles.Play();
			
		}
		
		/// <summary>
		/// Makes every child of road, and of browncubes only when road exists, kinematic with its
		/// collider off, so those pieces stop moving and colliding. Each child needs a Rigidbody
		/// and a Collider.
		/// </summary>
		private void freezeGroundCubes(){
			GameObject road = GameObject.Find("road");
			GameObject browncubes = GameObject.Find("browncubes");
			if(road != null){
				
				for (int i = 0; i < road.transform.GetChildCount(); i++) {
					Transform tr = road.transform.GetChild(i);
					GameObject go = tr.gameObject;
					Rigidbody rb = go.GetComponent<Rigidbody>();
					rb.isKinematic=true;
					Collider c = go.GetComponent <Collider>();
					c.enabled = false;
				}
				
				if(browncubes != null){
					
					for (int i = 0; i < browncubes.transform.GetChildCount(); i++) {
						Transform tr = browncubes.transform.GetChild(i);
						GameObject go = tr.gameObject;
						Rigidbody rb = go.GetComponent<Rigidbody>();
						rb.isKinematic=true;
						Collider c = go.GetComponent <Collider>();
						c.enabled = false;
					}
					
				} 
				
			}
			
		}
		
		/// <summary>
		/// Gives physics and collision back only to road pieces within 2.5 units of the tube; the
		/// rest stay frozen.
		/// </summary>
		private void unfreezeGroundCubes(){
			
			GameObject road = GameObject.Find("road");
			
			if(road != null){
				
				for (int i = 0; i < road.transform.GetChildCount(); i++) {
					Transform tr = road.transform.GetChild(i);
					GameObject go = tr.gameObject;
					
					float dist = Vector3.Distance(go.transform.position,tube.transform.position);
					if(dist < 2.5){
						Rigidbody rb = go.GetComponent<Rigidbody>();
						rb.isKinematic=false;
						Collider c = go.GetComponent <Collider>();
						
						c.enabled = true;
						
					}  
					
				}  
				
			} 
			
		}  
		
		private void playTubeParticles(){
			
		}
		
		/// <summary>
		/// Runs alongside startAddPlayer. The tube's x lands up to 3.5 units left of center when
		/// right is set and up to 3.5 units right otherwise, with y up to 1.5 above center. For
		/// example, center (0, 2) with right set and draws of 2 and 1 gives (-2, 3, 0).
		/// </summary>
		IEnumerator setTubePos(){


			animateFloor floorSc = floorBottom.GetComponentInChildren <animateFloor>();
			yield return new WaitForSeconds(0f);
			
			//calculate the new tube position, log at that time the player is fired
			//when the animation is started
			if(right){
				newTubePos = new Vector3(
						center.transform.position.x - UnityEngine.Random.Range(0f,3.5f) ,
						center.transform.position.y + UnityEngine.Random.Range(0f,1.5f),
						0
						);
				
			}else{
				newTubePos = new Vector3(
						center.transform.position.x + UnityEngine.Random.Range(0f,3.5f) ,
						center.transform.position.y + UnityEngine.Random.Range(0f,1.5f),
						0
						);
				
			}



			// On a round's opening shot the tube particles move to 1 above the new spot. The floor
			// animation plays on shots 0 and 1, but not while isFirstRound is still set.
			if(ScoreManager.score == 0){
				tubeParticles.transform.position = new Vector3(newTubePos.x,newTubePos.y+1,newTubePos.z);
				if(!ScoreManager.isFirstRound){
					floorSc.playAnim();
				}


			}else{
				if(!ScoreManager.isFirstRound && ScoreManager.score < 2 ){
					floorSc.playAnim();
				}
			}

			
			Vector3 newFloorPos = new Vector3(
					newTubePos.x,
					floorBottom.transform.position.y,
					floorBottom.transform.position.z);	
			
			Sequence mySequence = DOTween.Sequence();
			
			//first set it up so it's not operating in the air
			if(tube.transform.position.y <-215f){
				tube.transform.position = new Vector3(tube.transform.position.x, -215f, tube.transform.position.z);
			}
			
			
			// At game over, a tube above 15 is snapped down to 15 so the lowering tween starts
			// from there.
			if(ScoreManager.gameOver){
				if(tube.transform.position.y < 15f){
				}else{
					mySequence.Append( tube.transform.DOMoveY(
							15f,0f)
					 );
				}
				
			}

			//lowers the tube
			mySequence.Append( tube.transform.DOMoveY(
					-10f, 0.4f)
			 );

			  //move the floor away
			mySequence.Append(floorBottom.transform.DOMoveX(
					newTubePos.x,
					0f)
			);  

			// The extra 1s pause on a later round's opening shot matches the longer 1.3s wait in
			// startAddPlayer, which uses the same condition. The smash sound is timed to the end
			// of the 0.4s lowering plus any pause, so it plays at 1.4s or 0.4s.
			if(ScoreManager.score == 0 && !ScoreManager.isFirstRound){
				mySequence.AppendInterval(1.0f);
				tubeSmash.PlayDelayed(1.4f);
			}else{
				tubeSmash.PlayDelayed(0.4f);
			}

		

			// The tube jumps to the new x and to 5 below its target, then rises the last 5 units
			// over 0.3s.
			mySequence.Append( tube.transform.DOMoveX(
					newTubePos.x,
					0f)
			);
			mySequence.Append( tube.transform.DOMoveY(
					newTubePos.y-5f,
					0f)
			);
			
			mySequence.Append( tube.transform.DOMoveY(
					newTubePos.y,
					0.3f)
			);
			mySequence.Play();
		}
		
		
		/// <summary>
		/// Faces this object one way or the other through its y rotation and swings the cannon to
		/// -75 degrees on z over 0.3s. addPlayer starts only when the swing ends.
		/// </summary>
		void playCannonAnim(){
			
			

			Sequence cannonSequence = DOTween.Sequence();
			
			
			if(right){
				transform.localEulerAngles = new Vector3(0f, -180f, 0f);
				cannonSequence.Append(cannon.transform.DORotate(new Vector3(0f,-180f,-75f), 0.3f, RotateMode.Fast)
				                      ); 
				
				
				
			}else{
				transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				cannonSequence.Append(cannon.transform.DORotate(new Vector3(0f,0f,-75f), 0.3f, RotateMode.Fast)
				                      ); 
				
			}
			
			cannonSequence.AppendCallback( ()=> {
				StartCoroutine("addPlayer");
			}
			);
			cannonSequence.Play(); 
			
		}
		
		
		/// <summary>
		/// Waits 1.3s on a later round's opening shot and 0.3s otherwise, then sets world gravity,
		/// which affects every Rigidbody, to -3 on y before the swing.
		/// </summary>
		IEnumerator startAddPlayer(){
			if(ScoreManager.score ==0 && !ScoreManager.isFirstRound){
				yield return new WaitForSeconds(1.3f);
			}else{
				yield return new WaitForSeconds(0.3f);
			}
			UnityEngine.Physics.gravity = new UnityEngine.Vector3 (0,-3f,0);
			playCannonAnim();
		}
		
		//adds the player and starts movement
		IEnumerator addPlayer(){ 

			GameObject dogParent = GameObject.FindGameObjectWithTag("Dog");
			FireDog script = dogParent.GetComponent <FireDog>();
	
			// The first round is marked over here, after the cannon has swung, and it waits 0.5s
			// longer.
			if(ScoreManager.isFirstRound){
				ScoreManager.isFirstRound = false;
				yield return new WaitForSeconds(0.5f);
			}

			if(ScoreManager.score<1){
				yield return new WaitForSeconds(0.4f);
			}else{
				yield return new WaitForSeconds(0.4f);
			}


			// Recoil: after 0.4s the cannon moves 0.3 back on local x over 0.1s, then returns over
			// another 0.1s to the x read at this point. The shot sound is queued for 0.8s, and the
			// gun particles fire 0.5s after this point.
			Sequence cannonSeq = DOTween.Sequence();
			cannonSeq.AppendInterval(
					0.4f
					);
			cannonSeq.Append(
					cannon.transform.DOLocalMoveX(
							cannon.transform.localPosition.x-0.3f,
							0.1f
						)

			); 
			cannonSeq.Append(
					cannon.transform.DOLocalMoveX(
							cannon.transform.localPosition.x,
							0.1f
							)
			
			); 
			cannonSeq.Play();

			
			audio.PlayDelayed(0.8f);

			yield return new WaitForSeconds(0.5f);

			gunParticles.Play(); 
			
			
			

			// The dog starts at this object's x minus half of FireDog.rand, 1 below it, at z 0.03;
			// a rand of 0.6 shifts it 0.3 to the left.
			float rando =script.rand / 2;
			Vector3 playerPos = new Vector3 (
					this.transform.position.x - rando,
					this.transform.position.y-1f,
					0.03f);
			dogParent.transform.localScale = new Vector3(1f,1f,1f);
			
			dogParent.transform.position = playerPos;
			
			dogParent.transform.eulerAngles = new Vector3(1.5f,2.1f, 15f);
			
			Collider dogCollider = dogParent.GetComponent<Collider>();
			script.enabled = true; 
			
			
			
			script.isRight = right;
			
			print("before reset char");

			script.reset();

			print("after reset char");



			// The depth mask is flipped on y by side with the same 0.025 size, and hidden once the
			// score reaches 24.
			DepthMask.SetActive(true);
			if(right){
				DepthMask.transform.localScale = new Vector3(DepthMask.transform.localScale.x,-0.025f,DepthMask.transform.localScale.z);
			}else{
				DepthMask.transform.localScale = new Vector3(DepthMask.transform.localScale.x,0.025f,DepthMask.transform.localScale.z);
			}

			if(ScoreManager.score >= 24){
				DepthMask.SetActive(false);
			}
			
			print("after depthmask");
			ScoreManager.scored = false;
			
			
			//re-enable the dog colliding
			
			dogCollider.enabled = true;	
			// Collider and gravity come back last, after the dog has been moved, scaled and reset,
			// so it only starts falling from the muzzle.
			Rigidbody dogBody = dogParent.GetComponent<Rigidbody>();	
			dogBody.useGravity = true;

			print("after collider");
		}
		
		/// <summary>
		/// Found by tag in Start; addPlayer shows it for each shot.
		/// </summary>
		private GameObject DepthMask;
		
		
		
	}
}
