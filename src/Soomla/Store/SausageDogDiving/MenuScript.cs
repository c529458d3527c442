/*
 * Runs the main menu and game-over screen: at start it activates Google Play Games sign-in, hides
 * every menu child except the play button, and animates the camera, logo and menu into view. While
 * ScoreManager.gameOver is true, Update raycasts the first touch, shrinks a tagged button on
 * touch-down and dispatches on the object's name at release, with buttonHit and resetButtonHit
 * acting as a 0.2-second lock. Play runs gameStarting, which starts the cannon and then the
 * tutorial hint; runGameOver reverses this, re-enables the menu and loops the recorded frames onto
 * the photo plane. The recorder's save callbacks feed m_Progress, which updateProgressBar turns
 * into the photo's progress bar and the share-button pop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.IO;
using SmartLocalization;
using DG.Tweening;

namespace Soomla.Store.SausageDogDiving
{
	public class MenuScript : MonoBehaviour
	{
		public GameObject cannon;
		
		/// <summary>
		/// Units per second used only by Move.
		/// </summary>
		private float speed = 40f;
		private Rigidbody playerRigidBody;
		/// <summary>
		/// Set when a button release is handled and cleared by resetButtonHit 0.2 s later; every
		/// release handler except the language one checks it, so a second tap in that window does
		/// nothing.
		/// </summary>
		private bool buttonHit;
		private Vector3 movement;
		private Vector3 initialPos;
		private Canvas buttonCanvas;
		private GameObject lastButtonHit;
		/// <summary>
		/// Whether the popup menu is open; popupMenu reads it to choose open or close and then
		/// flips it, and the play and popup buttons read it.
		/// </summary>
		private bool menupopped = false;
		private bool hidemesh = false;
		private Texture2D thumbnailTexture;

		private Vector3 originalScale;
		
		private CanvasGroup gameOverScoreText;
		private CanvasGroup gameOverHighScoreText;

		/// <summary>
		/// Closed local position of each popup button, saved when popupMenu opens and reused when
		/// it closes; the index is the button's position in the renderer array popupMenu collects.
		/// </summary>
		private Vector3[] childInitialPos;

		private Texture2D screenShot;
		private Camera camera;
		private GameObject picplane;

		private GameObject settingsCanvas;
		CanvasManager HUDManger;

		private GameObject arrowHead;
		private GameObject thumb;
		private Vector3 thumbInitialPos;
		private LineRenderer line;
		private GameObject scoreTrigger;
		private ParticleSystem arrowParticles;
		private GameObject notificationController;

		private bool backButtonActive = false;
		private int menuOpen = 0; // 0 is main menu, 1 is settings, 2 is language

		private GameObject lastTouched;
		private GameObject logo;
		GameObject scoreText;
		GameObject dog;
		private GameObject tutorialParent;
		private GameObject tutorialArrow;

		private GameObject redBlob;
		private Vector3 redBlobInitialPos;
		private GameObject photoholderthing;
		private Vector3 photoholderinitialpos;
		private AudioSource photoHolderSource;
		private AudioSource[] buttonSource;
		private GameObject languageMenu;

		private GameObject tutorialclock;
		private GameObject Cam;
		private GameObject backgroundColorPlane;
		private bool tutorialRemoved = false;
		/// <summary>
		/// False until the first processScreenshot run, or until snapThenShow sets it; once true,
		/// snapScreenShot uses the close-up framing with the logo and score placed in view.
		/// </summary>
		private bool screenShotAdded = false;

		/// <summary>
		/// True from snapThenShow until showScreenShot runs; while it is set, snapScreenShot moves
		/// the character name mesh into the shot instead of the score.
		/// </summary>
		private bool sharingCharacter = false;
		/// <summary>
		/// True while the photo is shown; updateProgressBar only pops the share button and the
		/// "share" label when the save finishes if this is set.
		/// </summary>
		private bool photoActive = false;
		private GameObject nameMesh;
		private Vector3 nameMeshInitialScale;
		private Vector3 nameMeshInitialRot;
		private Vector3 nameMeshInitialPos;
		private Material playMat;
		private GameObject photoProgressBar;
		/// <summary>
		/// Full x scale of the progress bar's parent, read once in Start; updateProgressBar scales
		/// it by the save percentage.
		/// </summary>
		private float progressBarInitialX;
		/// <summary>
		/// Save progress from 0 to 100; exactly 100 means the save has just finished, and
		/// updateProgressBar moves it to 101 so that its finish step runs once and the bar then
		/// collapses.
		/// </summary>
		private float m_Progress;
		private Vector3 playButtonInitialPos;
		private GameObject playShadow;
		private GameObject newHighScore;
		/// <summary>
		/// Path of the last GIF the recorder saved; shareSavedFile hands it to the Android share
		/// call.
		/// </summary>
		private string file;
		/// <summary>
		/// 1024 by 1024 target with a 24-bit depth buffer; snapScreenShot renders into it and
		/// finishSnapScreenShot reads it back.
		/// </summary>
		private RenderTexture rt;
		private int resWidth;
		private int resHeight;
		private GameObject shadow;
		private GameObject holdLabel;
		private Vector3 holdLabelInitialPos;
		
		private Moments.Recorder rec;
		private Sequence pathSeq;
		/// <summary>
		/// Set by OnFileSaved and cleared whenever a new recording starts; it enables the photo's
		/// share button and stops showScreenShot from saving the same clip again.
		/// </summary>
		private bool shareAnimLoaded = false;
		private GameObject shareThisGif;
		/// <summary>
		/// Launch count held in PlayerPrefs under "startUpCount"; addRatingPopup reads and
		/// increments it.
		/// </summary>
		private int startUpCount;
		/// <summary>
		/// Localized message with the score, built in runGameOver and passed to the share call.
		/// </summary>
		private string shareMessage;

		/// <summary>
		/// Awake runs before any Start, so nameMesh is already found when other scripts start.
		/// </summary>
		private void Awake()
		{
			nameMesh = GameObject.FindGameObjectWithTag("chName");
		}
		
		private void Start ()
		{
			// Builds the default Play Games configuration and activates it, so the
			// Social.localUser.Authenticate call below and the leaderboard button go through Play
			// Games.
			var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
			GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
			GooglePlayGames.PlayGamesPlatform.Activate();
			
			// Started by name, so it can only be stopped by that same name; it waits 1 s before
			// reading the launch count.
			StartCoroutine("addRatingPopup");
			
			shareThisGif = GameObject.FindGameObjectWithTag("sharethisgif");
			// The "share this GIF" label stays hidden until a saved GIF is ready.
			shareThisGif.SetActive(false);

			
			Social.localUser.Authenticate (ProcessAuthentication);
			
			photoProgressBar = GameObject.FindGameObjectWithTag("photoprogressbar");
			// Read before updateProgressBar has scaled anything, so it holds the bar's full width.
			progressBarInitialX = photoProgressBar.transform.parent.lossyScale.x;
			
			
			rec = GameObject.FindGameObjectWithTag("HighScoreCam").GetComponent<Moments.Recorder>();
			// The recorder reports save progress and completion through these callbacks, which
			// drive m_Progress, file and shareAnimLoaded.
			rec.OnFileSaved = OnFileSaved;
			rec.OnFileSaveProgress = OnFileSaveProgress;
			
			// finishSnapScreenShot reads a resWidth by resHeight rectangle from rt into
			// screenShot, so both are created at that same size.
			resWidth = 1024;
			resHeight = 1024;
			rt = new RenderTexture(resWidth, resHeight, 24);
			screenShot = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);

			shadow = GameObject.FindGameObjectWithTag("shadow");
			backgroundColorPlane = GameObject.FindGameObjectWithTag("backgroundcolor");
			languageMenu = GameObject.FindGameObjectWithTag("languageMenu");

			photoholderthing = GameObject.FindGameObjectWithTag("photoholderthing");
			// The holder's start position is kept before it is hidden; ejectPhoto and removePhoto
			// use it as the anchor for the photo.
			photoholderinitialpos = photoholderthing.transform.position;
			photoHolderSource = photoholderthing.GetComponent<AudioSource>();
			photoholderthing.SetActive(false);

			// The rest position is kept and the menu dropped 5 units; the sequence below waits 2.5
			// s, slides it back over 0.5 s, then gives it a punch-scale bounce.
			initialPos = this.transform.localPosition;
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - 5, this.transform.localPosition.z);

			Sequence menuAppearSeq = DOTween.Sequence();
			
			menuAppearSeq.
				Append(
				this.transform.DOLocalMove(initialPos, 0.5f).SetDelay(2.5f)).
				Append(
				this.transform.DOPunchScale(
					new Vector3(0.2f,0.2f,0.2f), 0.5f, 0, 1));
			menuAppearSeq.Play();

			Cam = GameObject.FindGameObjectWithTag("MainCamera");
			// The camera starts at height 69 and eases down to 36 over 2 s after a 1 s delay, with
			// the same timing as the logo move below.
			Cam.transform.position = new Vector3(Cam.transform.position.x,69,Cam.transform.position.z);
			Cam.transform.DOMove(new Vector3(Cam.transform.position.x,36f,Cam.transform.position.z), 2f).
				SetEase(Ease.InOutExpo).SetDelay(1f);

			// Index 0 is the touch-down click in Update and index 1 the release sound in
			// resetButtonHit, so the object needs at least two AudioSources.
			buttonSource = GetComponents<AudioSource>();
			
			// redBlob is looked up again below with the same tag.
			redBlob = GameObject.FindGameObjectWithTag("redBlob");

			playerRigidBody = GetComponent<Rigidbody>();
			tutorialArrow = GameObject.FindGameObjectWithTag("tutorialArrow");
			
			dog = GameObject.FindGameObjectWithTag("Dog");
			logo = GameObject.FindGameObjectWithTag("logo");

			logo.transform.DOMoveY(21.8f, 2f).SetEase(Ease.InOutExpo).
				SetDelay(1f);
			scoreText = GameObject.FindGameObjectWithTag("camText");
			scoreText.SetActive(false);
			notificationController = GameObject.FindGameObjectWithTag("notificationController");
			
			scoreTrigger = GameObject.FindGameObjectWithTag("scoreTrigger");
			redBlob = GameObject.FindGameObjectWithTag("redBlob");
			
			tutorialclock = GameObject.FindGameObjectWithTag("tutorialclock");
			// The clock's parent stays hidden until addTutorial places and shows it.
			tutorialclock.transform.parent.gameObject.SetActive(false);
			thumb = GameObject.FindGameObjectWithTag("pointer");

			holdLabel = GameObject.FindGameObjectWithTag("holdLabel");
			holdLabelInitialPos = holdLabel.transform.position;

			// The thumb's start position is kept before it is parked 10 units below view, where
			// addTutorial later raises it from.
			thumbInitialPos = thumb.transform.position;
			thumb.transform.position = new Vector3(thumb.transform.position.x, thumb.transform.position.y - 10,thumb.transform.position.z);

			GameObject hsc = GameObject.FindGameObjectWithTag("HighScoreCam");
			camera = hsc.GetComponent<Camera>();

			buttonCanvas = GetComponent<Canvas>();

			newHighScore = hsc.transform.FindChild("newhighscore").gameObject; 
			newHighScore.SetActive(false);
			
			DOTween.Init ();

		
			picplane = GameObject.FindGameObjectWithTag("PicPlane");

			// Four slots, one for each index popupMenu stores a closed position under.
			childInitialPos = new Vector3[4];

			GameObject HUDObject = GameObject.FindGameObjectWithTag("HUDCanvas");
			HUDManger = HUDObject.GetComponent<CanvasManager>();
			
			tutorialParent = GameObject.FindGameObjectWithTag("tutorialParent");
			

			// Every child except the play button has its sprites, meshes and colliders turned off,
			// so only play can be seen and touched; runGameOver turns them back on.
			for (int i=0;i<this.transform.childCount;i++)
			{

				GameObject childy = this.transform.GetChild(i).gameObject;

				if (childy.transform.name != "playbutton")
				{
					MeshRenderer[] renderers = childy.GetComponentsInChildren<MeshRenderer>();
					Collider[] colliders = childy.GetComponentsInChildren<Collider>(); 
					SpriteRenderer[] svgRenderers = childy.GetComponentsInChildren<SpriteRenderer>(); 
					foreach (SpriteRenderer sRend in svgRenderers){
						sRend.enabled = false;
					}
					foreach (MeshRenderer renderer1 in renderers) {
						renderer1.enabled = false;
					}
					foreach (Collider collider in colliders)
					{
							collider.enabled = false;	
					}
				}
				else
				{
					// Its place in the layout is kept for runGameOver before the button is moved
					// to a fixed start spot.
					playButtonInitialPos = childy.transform.localPosition;
					childy.transform.localPosition = new Vector3(0.35f, -5.5f, childy.transform.localPosition.z);
					playMat = childy.gameObject.GetComponent<Renderer>().material;
					playShadow = childy.transform.FindChild("shadow").gameObject;
					// The loop count of -1 repeats forever, fading between dark grey (50, 50, 50)
					// and black over 1 s each; the id lets startGame kill it.
					Sequence colorFlashSeq = DOTween.Sequence();
					colorFlashSeq.id = "playButtonFlash";
					Color32 firstColor = new Color32(50,50,50,255);
					colorFlashSeq.Append(playMat.DOColor(firstColor, 1f));
					colorFlashSeq.Append(playMat.DOColor(Color.black, 1f));
					
					colorFlashSeq.SetLoops(-1);
					colorFlashSeq.Play();
				}
			}
		}
		
		
		
		/// <summary>
		/// A rated or declined answer stores 0 under showRateDialog, which stops addRatingPopup
		/// from showing the dialog again; remind-later stores nothing, so the dialog returns on the
		/// next launch.
		/// </summary>
		void OnRatePopUpClose(MNDialogResult result) {
			switch(result) {
			case MNDialogResult.RATED:
				Debug.Log("Rate Option picked");
				// user clicked rate
				
				PlayerPrefs.SetInt("showRateDialog",0);
				break;
			case MNDialogResult.REMIND:
				Debug.Log("Remind Option picked");
				// user clicked remind later
				break;
			case MNDialogResult.DECLINED:
				Debug.Log("Declined Option picked");
				// user clicked decline
				PlayerPrefs.SetInt("showRateDialog",0);
				break;
			}
		}
		
		/// <summary>
		/// The first launch only stores a count of 1; each later launch reads the count, may show
		/// the dialog, then stores the count plus one. For example, the seventh launch reads 6,
		/// which is above 5, so the dialog appears if showRateDialog is missing or 1.
		/// </summary>
		private IEnumerator addRatingPopup()
		{
			
			yield return new WaitForSeconds(1f);
			if(!PlayerPrefs.HasKey("startUpCount")) {
				PlayerPrefs.SetInt("startUpCount", 1);
				PlayerPrefs.Save();
				
			} else {
				startUpCount = PlayerPrefs.GetInt("startUpCount");
				int showRateDialog = 1;
				
				if(PlayerPrefs.HasKey("showRateDialog")) {
					showRateDialog = PlayerPrefs.GetInt("showRateDialog");
				}
				
				if(startUpCount>5 && showRateDialog==1)
				{
					LanguageManager languageManager = LanguageManager.Instance;
					String title = languageManager.GetTextValue("rateTitle");
					String body = languageManager.GetTextValue("rateBody");
					String yesText = languageManager.GetTextValue("UI.yesString");
					String laterText = languageManager.GetTextValue("UI.laterString");
					String noText = languageManager.GetTextValue("UI.noString");
					MobileNativeRateUs ratePopUp = new MobileNativeRateUs (title, body, yesText, laterText, noText);
					ratePopUp.appleId = "YOUR_APPLE_APP_ID";
					//subscribe for notification callbacks
					ratePopUp.OnComplete += OnRatePopUpClose;
					ratePopUp.Start();
					
				}
				
				startUpCount = startUpCount+1;
				PlayerPrefs.SetInt("startUpCount", startUpCount);
				PlayerPrefs.Save();
			}
		}
		
		/// <summary>
		/// Places the tutorial hint: a thumb between the cannon and the next tube, a "hold" label
		/// sized to its text, a spinning clock, and an arrow moving down into the score trigger.
		/// </summary>
		private IEnumerator addTutorial()
		{
			tutorialRemoved = false;

			// In the first round it waits 2.9 s before reading the tube position; in later rounds
			// it goes on at once.
			if (ScoreManager.isFirstRound)
			{
				yield return new WaitForSeconds(2.9f);
			}
			else
			{
				yield return new WaitForSeconds(0f);
			}

			CannonManager cannonMgr = cannon.GetComponent<CannonManager>();
				
			Vector3 cPos1 = cannonMgr.newTubePos;
			// The tube position is flattened to y = 0, and the thumb goes 70% of the way from the
			// cannon to it; with the cannon at x = 0 and the tube at x = 10 the thumb sits at x =
			// 7.
			Vector3 cPos = new Vector3(cPos1.x, 0,cPos1.z);

			yield return new WaitForSeconds(0.5f);
			
			Vector3 thumbPos = Vector3.Lerp(cannon.transform.position,cPos, 0.7f);

			// The thumb rises to 3 units above that point and 1 unit further along z over 0.4 s.
			thumb.transform.DOMove(new Vector3(thumbPos.x, thumbPos.y+3, thumbPos.z+1), 0.4f);

			LanguageManager languageManager = LanguageManager.Instance;
			TextMesh holdLabelText = holdLabel.GetComponent<TextMesh>();
			TextMesh holdLabelText2 = holdLabel.transform.GetChild(0).gameObject.GetComponent<TextMesh>();
			// Both label text meshes get the current font, its material and the same uppercased
			// text, so they match whichever font ScoreManager has chosen.
			holdLabelText.font = ScoreManager.currentFont;
			holdLabelText2.font = ScoreManager.currentFont;
			Renderer textRend = holdLabelText.GetComponent<Renderer>();
			Renderer textRend2 = holdLabelText2.GetComponent<Renderer>();
			textRend.sharedMaterial = ScoreManager.currentFont.material;
			textRend2.sharedMaterial = ScoreManager.currentFont.material;
			holdLabelText.text = languageManager.GetTextValue("holdString").ToUpper();
			holdLabelText2.text = languageManager.GetTextValue("holdString").ToUpper();
			Bounds textBounds = holdLabelText.GetComponent<Renderer>().bounds;

			GameObject Cubert = holdLabel.transform.FindChild("Cube").gameObject;
			Renderer cubeRend = Cubert.GetComponent<Renderer>();
			// The backing cube's x scale is set to 0 and then grown one whole unit at a time until
			// its renderer bounds are at least as wide as the text, then grown the same way in y
			// until they are at least as tall.
			cubeRend.transform.localScale = new Vector3(0,0,cubeRend.transform.localScale.z);
			while (cubeRend.bounds.size.x < textBounds.size.x)
			{
				cubeRend.transform.localScale = new Vector3(cubeRend.transform.localScale.x + 1,cubeRend.transform.localScale.y,cubeRend.transform.localScale.z);
			}

			while (cubeRend.bounds.size.y < textBounds.size.y)
			{
				cubeRend.transform.localScale = new Vector3(cubeRend.transform.localScale.x,cubeRend.transform.localScale.y + 1,cubeRend.transform.localScale.z);
			}

			SmartCultureInfo languageInfo = languageManager.CurrentlyLoadedCulture;
			string lang = languageInfo.languageCode;
			// Traditional and Simplified Chinese get 10 extra units on both axes; every other
			// language gets 10 extra only in width.
			if (lang == "zh-CHT" || lang == "zh-CHS")
			{
				cubeRend.transform.localScale = new Vector3(cubeRend.transform.localScale.x + 10,cubeRend.transform.localScale.y+10,cubeRend.transform.localScale.z);
			}
			else
			{
				cubeRend.transform.localScale = new Vector3(cubeRend.transform.localScale.x +10, cubeRend.transform.localScale.y,cubeRend.transform.localScale.z);
			}


			// The label is placed under the thumb in x and z, then rises to 1.2 above the thumb
			// point after a 0.1 s delay.
			holdLabel.transform.position = new Vector3(thumbPos.x, holdLabel.transform.position.y,thumbPos.z+1);

			holdLabel.transform.DOMove(new Vector3(thumbPos.x, thumbPos.y+1.2f, thumbPos.z+1), 0.4f).SetDelay(0.1f);
			yield return new WaitForSeconds(1f);

			Vector3 sc = scoreTrigger.transform.position;

			tutorialclock.transform.parent.gameObject.SetActive(true);

			// The clock's parent sits 4.6 above the thumb point, 0.1 to the right, at a fixed z of
			// -0.7.
			tutorialclock.transform.parent.position = new Vector3(thumbPos.x + 0.1f, thumbPos.y + 4.6f, -0.7f);
			
			// One full linear turn of the clock over 10 s.
			Sequence seqo = DOTween.Sequence();
			
			seqo.
				Append(
					tutorialclock.transform.DORotate(
						new Vector3(0, 0, -360), 10, RotateMode.FastBeyond360).SetEase(Ease.Linear));
			
			seqo.Play();
			
			tutorialArrow.SetActive(true);
			tutorialParent.SetActive(true);
			
			// The arrow path runs from 4 units above the score trigger down to 1.5 above it in 0.2
			// s after a 0.1 s delay.
			Vector3 aboveTube = new Vector3(sc.x, sc.y + 4f, sc.z);
			tutorialArrow.transform.position = aboveTube;
			Vector3[] paths = {aboveTube, new Vector3(sc.x, sc.y + 1.5f,sc.z)};

			// Kept in the field that addThumb restarts.
			pathSeq = DOTween.Sequence();
			
			pathSeq.
				Append(
				tutorialArrow.transform.DOPath(
				paths, 0.2f, PathType.Linear, PathMode.Full3D, 5, Color.red).SetEase(Ease.Linear).SetDelay(0.1f));

			pathSeq.Play();

			thumb.transform.DORotate(new Vector3(40,thumb.transform.localEulerAngles.y,0), 0.1f);

			// The red blob grows to scale 1.5; removeTutorial snaps it back to 0.
			redBlob.transform.DOScale(1.5f, 0.5f);
		}

		/// <summary>
		/// The hint is only restarted after removeTutorial has run, so repeated calls don't stack a
		/// second thumb animation.
		/// </summary>
		public void readdThumb()
		{
			if (tutorialRemoved)
			{
				StartCoroutine("addThumb");
			}
		}

		/// <summary>
		/// Shows the tutorial hint again, using the cannon's current target tube instead of the one
		/// addTutorial used.
		/// </summary>
		private IEnumerator addThumb()
		{
			CannonManager cannonMgr = cannon.GetComponent<CannonManager>();
				
			Vector3 cPos1 = cannonMgr.newTubePos;
			Vector3 cPos = new Vector3(cPos1.x, 0,cPos1.z);
			
			Vector3 thumbPos = Vector3.Lerp(cannon.transform.position,cPos, 0.7f);

			// Killing the thumb's falling tween from removeTutorial stops it from pulling the
			// thumb down while this move raises it.
			DOTween.Kill("thumbremove");
			thumb.transform.DOMove(new Vector3(thumbPos.x, thumbPos.y+3, thumbPos.z+1), 0.4f);

			thumb.transform.DORotate(new Vector3(40,thumb.transform.localEulerAngles.y,0), 0.1f);
			redBlob.transform.DOScale(1.5f, 0.5f);

			Sequence seqo = DOTween.Sequence();
			
			seqo.
				Append(
					tutorialclock.transform.DORotate(
						new Vector3(0, 0, -360), 10, RotateMode.FastBeyond360).
					SetEase(Ease.Linear));
			
			seqo.Play();

			tutorialArrow.SetActive(true);
			
			// pathSeq is created only by addTutorial, so this relies on addTutorial having run
			// first.
			pathSeq.Restart(true);
			
			tutorialRemoved = false;
			
			yield return new WaitForSeconds(0.3f);
			
			// The clock returns after 0.3 s above the new thumb point but keeps its current z.
			tutorialclock.transform.parent.gameObject.SetActive(true);
			tutorialclock.transform.parent.position = new Vector3(thumbPos.x + 0.1f, thumbPos.y + 4.6f, tutorialclock.transform.position.z);

		}
		
		public void removeTutorial()
		{
			// Stops a pending addThumb, so its delayed clock reveal can't reappear after the hint
			// is removed.
			StopCoroutine("addThumb");

			backgroundColorPlane.SetActive(false);
			
			tutorialclock.transform.parent.gameObject.SetActive(false);
			
			tutorialArrow.SetActive(false);

			// The thumb drops 10 units over 0.5 s; the id lets addThumb cancel the drop if the
			// hint comes back.
			Tween thumbFall = thumb.transform.DOMove(new Vector3(thumb.transform.position.x, thumb.transform.position.y -10,thumb.transform.position.z), 0.5f);
			thumbFall.SetId("thumbremove");
			// A zero-length tween hides the red blob at once.
			redBlob.transform.DOScale(0f, 0f);
			holdLabel.transform.DOMove(holdLabelInitialPos, 0.4f);
			thumb.transform.localEulerAngles = new Vector3(0, thumb.transform.localEulerAngles.y,0);
			// Lets readdThumb bring the hint back.
			tutorialRemoved = true;
		}

		/// <summary>
		/// Hides the tutorial parent 1 s after being started.
		/// </summary>
		private IEnumerator disableTutorial()
		{
			yield return new WaitForSeconds(1f);
			tutorialParent.SetActive(false);
		}

		void Update ()
		{
			// The progress bar is updated every frame, whether or not the game is over.
			updateProgressBar();
			
			if (ScoreManager.gameOver)
			{
				// Always false here, so only a real touch enters either branch below.
				bool hack = false;
				
				// On touch-down it raycasts from the main camera through the pointer position; any
				// hit object becomes lastTouched, but only the tagged button kinds play the click
				// and shrink, with originalScale kept so the release can restore it.
				if (((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)) || hack)
				{
					if (!buttonHit)
					{
						RaycastHit hit;
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
						
						if (Physics.Raycast (ray, out hit))
						{
							lastTouched = hit.transform.gameObject;

							if (hit.transform.tag == "bottomButtons" || hit.transform.tag == "sharePhotoButton" || hit.transform.tag == "newShareButton" || hit.transform.tag == "languageButtons" || hit.transform.tag == "buyButton")
							{
								originalScale = hit.transform.localScale;
								if (!hack)
								{
									buttonSource[0].Play();
								}
								// The button is squashed slightly; a scale of (1, 1, 1) becomes
								// (0.995, 0.98, 0.98).
								hit.transform.localScale = new Vector3(hit.transform.localScale.x - 0.005f, hit.transform.localScale.y - 0.02f, hit.transform.localScale.z - 0.02f);
							}
						}
					}
				}
				
				// On release it dispatches on the object's name; each branch restores the button's
				// scale, sets buttonHit and starts resetButtonHit, which clears lastTouched 0.2 s
				// later.
				if (((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)) || hack)
				{
					if (lastTouched != null)
					{
						if (lastTouched.transform.tag == "languageButtons")
						{
							buttonHit = true;
							lastTouched.transform.DOScale(originalScale, 0.4f);
							StartCoroutine("resetButtonHit");


							// The button's object name is used as the language code, saved under
							// "Language" and loaded at once; the whole button row then slides 30
							// units left.
							string languageString = lastTouched.transform.name;

							
							PlayerPrefs.SetString("Language", lastTouched.transform.name);
							LanguageManager.Instance.ChangeLanguage(languageString);

							lastTouched.transform.parent.DOMoveX(lastTouched.transform.parent.position.x - 30, 0.5f);

							NotificationController notification = notificationController.GetComponent<NotificationController>();
							notification.addSettingsNotifications();
						}
						// Play closes the popup menu if it is open, frees unused assets, then
						// starts gameStarting.
						if (lastTouched.transform.gameObject.name == "playbutton" && !buttonHit)
						{
							tutorialRemoved = false;
							buttonHit = true;
							if (menupopped) {
								popupMenu ();
							}
							lastTouched.transform.DOScale(originalScale, 0.4f);
							lastButtonHit = lastTouched.transform.gameObject;
							
							StartCoroutine("resetButtonHit");
							lastButtonHit = lastTouched.transform.gameObject;
							
							Resources.UnloadUnusedAssets();
							StartCoroutine("gameStarting");
						}

						// The store button asks the buy-button object to load the character select
						// scene.
						if (lastTouched.transform.gameObject.name == "storebutton" && !buttonHit) {

							lastTouched.transform.DOScale(originalScale, 0.4f);
							buttonHit = true;
							
							GameObject buyButton = GameObject.FindGameObjectWithTag ("buyButton");
							buyButton.SendMessage ("loadCharSelectScene");
							StartCoroutine("resetButtonHit");
							lastButtonHit = lastTouched.transform.gameObject;
						}
						//Share Button Logic
						if (lastTouched.transform.gameObject.name == "sharebutton" && !buttonHit) {

							lastTouched.transform.DOScale(originalScale, 0.4f);
							buttonHit = true;
							// Shows the photo and slides the menu to 15 units left of the pressed
							// button.
							shareScreenShot();
							transform.DOMoveX(lastTouched.transform.gameObject.transform.position.x - 15, 0.7f);
							lastButtonHit = lastTouched.transform.gameObject;
							StartCoroutine("resetButtonHit");
						}
						if (lastTouched.transform.gameObject.name == "leaderbutton" && !buttonHit) {
							
							lastTouched.transform.DOScale(originalScale, 0.4f);
							buttonHit = true;
							lastButtonHit = lastTouched.transform.gameObject;
							StartCoroutine("resetButtonHit");
							StartCoroutine("leaderBoard");
						}
						
						// Settings switches the back button into back mode, with menuOpen 1,
						// slides the menu to near the left edge of the view at depth 70, swaps in
						// the settings notifications, turns the popup arrow to 90 degrees and
						// toggles the popup menu.
						if (lastTouched.transform.gameObject.name == "settingsbutton" && !buttonHit) {
							lastTouched.transform.DOScale(originalScale, 0.4f);
							buttonHit = true;

							menuOpen = 1;
							
							backButtonActive = true;
							
							Vector3 cameraLeft = Camera.main.ViewportToWorldPoint(new Vector3(0.1f,0.1f,70f));
							this.transform.DOMoveX(cameraLeft.x - 3.3f, 0.3f);
							NotificationController notificationScript = notificationController.GetComponent<NotificationController>();
							notificationScript.showLogo = false;
							notificationScript.removeNotifications();
							notificationScript.addSettingsNotifications();
							notificationScript.addBgDark();
							Transform menupopup = this.transform.FindChild("popupanchor").GetChild(0);
							menupopup.DORotate(new Vector3(menupopup.rotation.x, menupopup.rotation.y,90), 0.2f);

							popupMenu();

							lastButtonHit = lastTouched.transform.gameObject;
							StartCoroutine("resetButtonHit");
						}
						
						// In back mode the popup button acts as back; otherwise it turns the arrow
						// to 0 when the menu is open, or to nearly 180 when it is closed, and then
						// toggles the menu.
						if (lastTouched.transform.gameObject.name == "popupbutton" && !buttonHit)
						{
							lastTouched.transform.DOScale(originalScale, 0.2f);
							buttonHit = true;
							if (backButtonActive)
							{
								pressBackButton();
							}
							else
							{
								Transform menupopup = lastTouched.transform.parent.transform;
								if (menupopped)
								{
									menupopup.DORotate(new Vector3(menupopup.rotation.x,menupopup.rotation.y,0), 0.2f);
								}
								else
								{
									menupopup.DORotate(new Vector3(menupopup.rotation.x,menupopup.rotation.y,179.9999f), 0.2f);

								}
								popupMenu();
							}
							lastButtonHit = lastTouched.transform.gameObject;
							StartCoroutine("resetButtonHit");
						}
						
						if (lastTouched.transform.gameObject.name == "closephotobutton" && !buttonHit)
						{
							lastTouched.transform.DOScale(originalScale, 0.2f);
							buttonHit = true;
							
							removePhoto();
							lastButtonHit = lastTouched.transform.gameObject;
							StartCoroutine("resetButtonHit");
						}
						
						// The photo's share button only acts once the GIF has been saved.
						if (lastTouched.transform.gameObject.name == "sharephotobutton" && !buttonHit)
						{
							if (shareAnimLoaded)
							{
								lastTouched.transform.DOScale(originalScale, 0.2f);
								
								buttonHit = true;
								
								share();
								lastButtonHit = lastTouched.transform.gameObject;
								StartCoroutine("resetButtonHit");
							}
							
						}
						
						// The buy button forwards the press to the object tagged "buyButton"; this
						// branch leaves lastButtonHit unchanged.
						if (lastTouched.transform.gameObject.name == "buyButton" && !buttonHit)
						{
							lastTouched.transform.DOScale(originalScale, 0.2f);

							GameObject buyButton = GameObject.FindGameObjectWithTag("buyButton");
							
							buyButton.SendMessage("buttonPressed");
							buttonHit = true;
							StartCoroutine("resetButtonHit");

						}
						// The back button tells the buy-button object to reset and deactivate its
						// items.
						if (lastTouched.transform.gameObject.name == "backButton" && !buttonHit)
						{
							lastTouched.transform.DOScale(originalScale, 0.2f);

							GameObject buyButton = GameObject.FindGameObjectWithTag("buyButton");
							
							buyButton.SendMessage("reset");
							buyButton.SendMessage("deactivateStuff");
							buttonHit = true;
							StartCoroutine("resetButtonHit");
							
						}
						// Records and shows a clip of the current character instead of the round.
						if (lastTouched.transform.gameObject.name == "sharebutton2" && !buttonHit)
						{
							lastTouched.transform.DOScale(originalScale, 0.2f);
							buttonHit = true;
							
							StartCoroutine("snapThenShow");
							StartCoroutine("resetButtonHit");
							
						}
					}
				}
			}
		}
		
		/// <summary>
		/// startGame runs alongside this routine; after 0.3 s the menu drops 5 units and the HUD
		/// switches to play, and 1 s later the background colour is removed and the tutorial
		/// starts.
		/// </summary>
		private IEnumerator gameStarting()
		{
			StartCoroutine("startGame");
			yield return new WaitForSeconds(0.3f);
			
			this.transform.DOLocalMoveY(this.transform.localPosition.y - 5, 0.7f);
			
			HUDManger.startGame();
			newHighScore.SetActive(false);
			NotificationController notificationScript = notificationController.GetComponent<NotificationController>();
			notificationScript.removeNotifications();
			
			yield return new WaitForSeconds(1f);

			notificationScript.startRemoveBgColor();
			StartCoroutine("addTutorial");
			
		}

		/// <summary>
		/// Records about one second of the current character, with the tube and floor out of view,
		/// close fog and the character's localized name shown, then puts the scene back and shows
		/// the photo with the new clip.
		/// </summary>
		private IEnumerator snapThenShow()
		{
			screenShotAdded = true;
			sharingCharacter = true;
			shareAnimLoaded = false;
			scoreText.SetActive(false);
			
			DOTween.Kill("rotateseq");

			// The dog's first child is moved up to the dog's parent and cloned; the clone goes
			// back under the dog 1.5 units down, turned to (0, 100, 25).
			GameObject dogChild = dog.transform.GetChild(0).gameObject;
			dogChild.transform.parent = dog.transform.parent;
			GameObject newChild = Instantiate(dogChild);

			Vector3 logoFirstPos = logo.transform.position;
			Vector3 logoFirstRot = logo.transform.localEulerAngles;

			GameObject photo = GameObject.FindGameObjectWithTag("sharePhotoButton").transform.parent.parent.gameObject;
			photo.transform.position = new Vector3(photo.transform.position.x, photo.transform.position.y - 5, photo.transform.position.z);
			
			newChild.transform.parent = dog.transform;
			newChild.transform.localPosition = new Vector3(0,-1.5f,0);
			dog.transform.localEulerAngles = Vector3.zero;
			String nm = dogChild.transform.name;
			// The character child's name must be an integer string, since int.Parse throws on
			// anything else; the same name builds the "Item_" text key below.
			int charNum  = int.Parse(nm);

			newChild.transform.localEulerAngles = new Vector3(0,100,25);

			
			GameObject center = GameObject.FindGameObjectWithTag("center");
			// The dog is placed 5 units back from the object tagged "center" in both x and z, at
			// height 5.
			dog.transform.position = new Vector3(center.transform.position.x - 5, 5f, center.transform.position.z - 5);

			GameObject bgcolor = GameObject.FindGameObjectWithTag("gameoverbackgroundcolor");

			if (!ScoreManager.isFirstRound)
			{
				NotificationController notificationScript = notificationController.GetComponent<NotificationController>();
				notificationScript.showLogo = false;
				notificationScript.removeNotifications();
				bgcolor.SetActive(false);
			}
			
			GameObject charSelectCanvas = GameObject.FindGameObjectWithTag("charSelectCanvas");
			charSelectCanvas.SetActive(false);
			
			FireDog dogScript = dog.GetComponent<FireDog>();
			dogScript.startDogAnim();
			
			GameObject camera1 = GameObject.FindGameObjectWithTag("HighScoreCam");
			TextMesh textm = camera1.transform.GetChild(0).gameObject.GetComponentInChildren<TextMesh>();
			TextMesh textm2 = camera1.transform.GetChild(1).gameObject.GetComponentInChildren<TextMesh>();
			MeshRenderer textmrend = textm.gameObject.GetComponent<MeshRenderer>();
			MeshRenderer textmrend2 = textm2.gameObject.GetComponent<MeshRenderer>();

			GameObject floorBottom = GameObject.FindGameObjectWithTag("floorBottom");
			Vector3 floorBotinitialPos = floorBottom.transform.position;

			GameObject tube = scoreTrigger.transform.parent.parent.gameObject;
			Vector3 tubePos = tube.transform.position;
			// The tube and floor are moved to x = -1000 for the recording and returned to their
			// saved positions afterwards.
			tube.transform.position = new Vector3(-1000f, 0f, 0f);
			floorBottom.transform.position = new Vector3(-1000f, 0f, 0f);

			// The fog settings are saved and replaced with fog from 0 to 55 units during the
			// recording, then restored.
			float fogEndDist = RenderSettings.fogEndDistance;
			float fogStartDist = RenderSettings.fogStartDistance;
			
			RenderSettings.fogEndDistance = 55f;
			RenderSettings.fogStartDistance = 0f;

			RenderSettings.fog = true;
			textmrend.enabled = true;
			textmrend2.enabled = true;

			LanguageManager languageManager = LanguageManager.Instance;
			string langtext = languageManager.GetTextValue("Item_"+nm).ToUpper();
			textm.text = langtext;
			textm2.text = langtext;
			
			// Playback is stopped before the buffer is flushed and started again afterwards, since
			// runAnim copies the frame list when it starts.
			StopCoroutine("runAnim");
			rec.FlushMemory();
			rec.Record();

			yield return new WaitForSeconds(1f);
			rec.Pause();
			RenderSettings.fog = false;
			RenderSettings.fogEndDistance = fogEndDist;
			RenderSettings.fogStartDistance = fogStartDist;

			textmrend.enabled = false;
			textmrend2.enabled = false;

			tube.transform.position = tubePos;
			floorBottom.transform.position = floorBotinitialPos;
			StartCoroutine("runAnim");



			if (!ScoreManager.isFirstRound)
			{
				bgcolor.SetActive(true);
			}

			charSelectCanvas.SetActive(true);
			
			logo.transform.position = logoFirstPos;
			logo.transform.localEulerAngles = logoFirstRot;

			GameObject buyButton = GameObject.FindGameObjectWithTag("buyButton");
			
			buyButton.SendMessage("reset");
			buyButton.SendMessage("deactivateStuff");

			// After a 0.3 s pause the photo is shown; shareAnimLoaded was cleared above, so
			// showScreenShot saves this clip.
			yield return new WaitForSeconds(0.3f);
		

			showScreenShot();

		}

		/// <summary>
		/// Steps back one menu level: from the language menu to settings, or from settings to the
		/// main menu.
		/// </summary>
		private void pressBackButton()
		{
			// The language menu counts as open whenever it is right of x = 70, whatever menuOpen
			// says.
			if (languageMenu.transform.position.x > 70f)
			{
				menuOpen = 2;
			}
			if (menuOpen == 2)
			{
				languageMenu.transform.DOMoveX(70f,0.3f);
				menuOpen = 1;
				NotificationController notificationController1 = notificationController.GetComponent<NotificationController>();
				notificationController1.addSettingsNotifications();


			}
			else if (menuOpen == 1)
			{	
				
				// Returning to the main menu hides the language menu, slides the menu home, turns
				// the popup arrow back to 0 and shows either the game-over notification or the
				// logo, depending on whether this is the first round.
				menuOpen = 0;
				languageMenu.SetActive(false);
				transform.DOLocalMoveX(initialPos.x, 0.3f);
				backButtonActive = false;
				NotificationController notificationScript = notificationController.GetComponent<NotificationController>();

				notificationScript.removeSettingsNotifications();

				if (ScoreManager.isFirstRound)
				{
					notificationScript.startRemoveBgColor();
				}
				Transform menupopup = this.transform.FindChild("popupanchor").GetChild(0);

				menupopup.DORotate(new Vector3(menupopup.rotation.x,menupopup.rotation.y,0), 0.2f);

				if (!ScoreManager.isFirstRound)
				{
					notificationScript.addGameOverNotification();
				}
				else
				{
					notificationScript.resetLogo();
				}
			}

		}

		/// <summary>
		/// Closes the photo: it restores the notifications for the round, slides the menu home, and
		/// sends the photo back to the holder shrunk to 0.25 while it flips 180 degrees and the
		/// share button shrinks to nothing.
		/// </summary>
		private void removePhoto()
		{
			shareThisGif.SetActive(false);
			photoActive = false;
			
			// Add notification back
			notificationController = GameObject.FindGameObjectWithTag("notificationController");
			NotificationController notificationScript = notificationController.GetComponent<NotificationController>();
			if (!ScoreManager.isFirstRound)
			{
				notificationScript.addGameOverNotification();
				notificationScript.addBgDark();
			}

			else
			{
				notificationScript.startRemoveBgColor();
			}
			
			this.transform.DOLocalMoveX(initialPos.x, 0.2f);

			Sequence picEjectSeq = DOTween.Sequence();

			GameObject picbgparent = picplane.transform.parent.parent.gameObject;
			
			GameObject shareButton = GameObject.FindGameObjectWithTag("sharePhotoButton");
			picbgparent.transform.DOScale(0.25f, 0.1f);
			picbgparent.transform.DOMove(new Vector3(photoholderinitialpos.x, photoholderinitialpos.y + 0.5f, photoholderinitialpos.z), 0.15f);
			picEjectSeq.
				Append(picbgparent.transform.DORotate(
				new Vector3(0, 0,180),0.2f, RotateMode.FastBeyond360)).
				Append(shareButton.transform.DOScale(new Vector3(0f,0f,0f), 0.1f)).
				AppendCallback(
				() => {
					// Re-parenting under the holder's parent runs last, after the flip and the
					// share-button shrink, and undoes the re-parenting done by showScreenShot.
					picbgparent.transform.parent = photoholderthing.transform.parent;
				}
			    );
			
			picEjectSeq.Play();
		}
		/// <summary>
		/// Toggles the popup menu: opening stacks each button tagged "bottomButtons" upward and
		/// enables it, closing sends each back to its saved spot and hides it after the move.
		/// </summary>
		private void popupMenu()
		{
			GameObject menupopup = GameObject.Find("menupopup");
			
			MeshRenderer[] renderers = menupopup.GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < renderers.Length; i++ )
			{
				Transform childy = renderers[i].transform;
				MeshRenderer renderer1 = childy.GetComponent<MeshRenderer>();
				BoxCollider collider1 = childy.GetComponent<BoxCollider>(); 

				if (childy.gameObject.name != "menupopup" && childy.gameObject.tag == "bottomButtons")
				{
					float xPos = childy.transform.localPosition.x;

					if (!menupopped)
					{
						childInitialPos[i] = childy.transform.localPosition;
						// Height comes from the index in the full renderer array, 1.55 apart:
						// index 0 goes to -0.55, index 1 to 1.0 and index 2 to 2.55.
						childy.DOLocalMove(new Vector3(xPos, -0.55f + (1.55f * i), 6.4f), 0.2f);
						
						renderer1.enabled = true;
						collider1.enabled = true;
						
						GameObject notificationContainer = GameObject.FindGameObjectWithTag("notificationContainer");
						// The notification container moves 1 unit per matching button, so with
						// three buttons it rises 3 units on open and falls 3 on close.
						notificationContainer.transform.DOMoveY(notificationContainer.transform.position.y+1, 0.2f);
					}
					else if (menupopped)
					{
						GameObject notificationContainer = GameObject.FindGameObjectWithTag("notificationContainer");
						notificationContainer.transform.DOMoveY(notificationContainer.transform.position.y-1, 0.2f);
						
						// Colliders turn off at once, but renderers stay on until disableRenderer
						// runs, so the buttons stay visible during the 0.2 s move back.
						collider1.enabled = false;
						childy.DOLocalMove(childInitialPos[i], 0.2f);
						StartCoroutine("disableRenderer");
					}
					
				}
			}

			menupopped = !menupopped;
		}
		
		/// <summary>
		/// Waits the length of the close tween, 0.2 s, then hides every tagged button under the
		/// popup; the root is skipped by its name.
		/// </summary>
		private IEnumerator disableRenderer()
		{
			yield return new WaitForSeconds(0.2f);
			
			GameObject menupopup = GameObject.Find("menupopup");
			
			foreach(Transform child in menupopup.GetComponentsInChildren<Transform>())
			{
				MeshRenderer renderer = child.GetComponent<MeshRenderer>();

				if (child.gameObject.name != "menupopup" && child.gameObject.tag == "bottomButtons") {
					renderer.enabled = false;
				}
			}
		}
		
		/// <summary>
		/// If the user is signed in the leaderboard is shown; otherwise it only starts sign-in, and
		/// the leaderboard waits for the next press.
		/// </summary>
		private IEnumerator leaderBoard() {
			// Wait a frame so we don't have issues with other GameCenter calls
			yield return 0;
			
			if(Social.localUser.authenticated)
			{
				Social.ShowLeaderboardUI();
			} else {
				Social.localUser.Authenticate (ProcessAuthentication);
			}
		}
		void ProcessAuthentication (bool success) {
			if (!success)
				Debug.Log ("Failed to authenticate");
		}
		
		/// <summary>
		/// Logs how many achievements loaded, then reports full progress, 100.0, on "Achievement01"
		/// and logs the outcome.
		/// </summary>
		void ProcessLoadedAchievements (IAchievement[] achievements) {
			if (achievements.Length == 0)
				Debug.Log ("Error: no achievements found");
			else
				Debug.Log ("Got " + achievements.Length + " achievements");
			
			Social.ReportProgress ("Achievement01", 100.0, result => {
				if (result)
					Debug.Log ("Successfully reported achievement progress");
				else
					Debug.Log ("Failed to report achievement");
			});
		}
		
		void HighScoreCheck(bool result){
			if(result){
				Debug.Log("score submission successful");
			}
			else
				Debug.Log("score submission failed");
		}
		
		/// <summary>
		/// Puts the given texture on the photo plane.
		/// </summary>
		void ThumbnailTextureReady(Texture2D texture, bool portrait){
			picplane.GetComponent<Renderer>().material.mainTexture = texture;
			
		}
		
		public void runGameOver(){
			// An Everyplay recording is stopped only when ScoreManager enables Everyplay and the
			// device supports recording, the same check startGame uses to start one.
			if (ScoreManager.isEveryPlayEnabled == 1 && Everyplay.IsRecordingSupported())
			{
				Everyplay.StopRecording();
			}
			
			LanguageManager languageManager = LanguageManager.Instance;
			// The localized format string gets the score as its argument; a score above the stored
			// high score picks the high-score wording.
			if (ScoreManager.score > ScoreManager.highscore)
			{
				shareMessage = String.Format(languageManager.GetTextValue("TweetStringHigh"), ScoreManager.score);
			}
			else
			{
				shareMessage = String.Format(languageManager.GetTextValue("TweetString"), ScoreManager.score);
			}
			
			// The photo opens on its own only for a new high score of at least 3 outside the first
			// round, 0.3 s later.
			if (ScoreManager.score > ScoreManager.highscore && ScoreManager.score >= 3 && !ScoreManager.isFirstRound)
			{
				StartCoroutine("delayShareScreenShot");
			}
			
			HUDManger.finishGame();
			// Raises the menu 5 units, undoing the drop in gameStarting.
			this.transform.DOLocalMoveY(this.transform.localPosition.y + 5, 0.2f);
			
			for (int i=0;i<this.transform.childCount;i++)
			{
				Transform childy = this.transform.GetChild(i);
				GameObject child = childy.gameObject;
				if (child.transform.name != "playbutton")
				{
					// The leaderboard, settings and popup children keep their meshes and colliders
					// off, since popupMenu manages those; sprites are turned on for every child
					// except play.
					if (child.transform.name != "leaderbutton" && child.transform.name != "settingsbutton" && child.transform.name != "menupopup")
					{
						MeshRenderer[] renderers = child.GetComponentsInChildren<MeshRenderer>();
						Collider[] colliders = child.GetComponentsInChildren<Collider>(); 
						foreach (MeshRenderer renderer1 in renderers) {
							renderer1.enabled = true;
						}
						foreach (Collider collider1 in colliders) {
							collider1.enabled = true;

						}
					
					}
					SpriteRenderer[] svgRenderers = child.GetComponentsInChildren<SpriteRenderer>(); 
					foreach (SpriteRenderer sRend in svgRenderers){
						sRend.enabled = true;
					}
				}
				else
				{
					// The play button goes back to the place saved in Start.
					childy.transform.localPosition = playButtonInitialPos; 
				}
			}
			
			// Recording is paused and the captured frames start looping on the photo plane before
			// the photo is ejected from its holder.
			rec.Pause();
			StartCoroutine("runAnim");

			photoholderthing.SetActive(true);

			StartCoroutine("ejectPhoto");
		}

		private IEnumerator delayShareScreenShot ()
		{
			yield return new WaitForSeconds(0.3f);
			shareScreenShot();
		}
		
		private void shareScreenShot()
		{
			showScreenShot();
		}

		public void startRec()
		{
			StartCoroutine("startReco");
		}

		/// <summary>
		/// After 0.1 s it shows the new-high-score label when the score beats the stored high
		/// score, writes the score text and resumes recording.
		/// </summary>
		private IEnumerator startReco()
		{
			yield return new WaitForSeconds(0.1f);
			if (ScoreManager.score > ScoreManager.highscore)
			{
				newHighScore.SetActive(true);
				TextMesh textM1 = newHighScore.GetComponentInChildren<TextMesh>();
				textM1.font = ScoreManager.currentFont;
				Renderer textRend = textM1.GetComponent<Renderer>();
				textRend.sharedMaterial = ScoreManager.currentFont.material;
				LanguageManager languageManager = LanguageManager.Instance;
				string textString = languageManager.GetTextValue("Game.HighScore").ToUpper();
				textM1.text = textString;
			}
			else
			{
				newHighScore.SetActive(false);
			}

			scoreText.SetActive(true);
			TextMesh scoretxt = scoreText.GetComponent<TextMesh>();

			scoretxt.text = ScoreManager.score.ToString();
			rec.Record();

		}
		
		/// <summary>
		/// Copies the recorder's frame list once, then, while the game is over, copies each frame
		/// into a texture on the photo plane at the recorder's frame rate.
		/// </summary>
		private IEnumerator runAnim(){
			RenderTexture[] frames = rec.m_Frames.ToArray();
			
			int fps = rec.m_FramePerSecond;
			int x = rec.m_Width;
			int y = rec.m_Height;

			// One texture the size of the recorder's output is reused for every frame; with
			// HideAndDontSave it is neither saved nor shown in the hierarchy.
			Texture2D temp = new Texture2D(x,y, TextureFormat.RGB24, false);
			temp.hideFlags = HideFlags.HideAndDontSave;
			temp.wrapMode = TextureWrapMode.Clamp;
			temp.filterMode = FilterMode.Bilinear;
			temp.anisoLevel = 0;
			
			picplane.GetComponent<Renderer>().material.mainTexture = temp;

			// With no frames there is nothing to play, and the loop below would never yield.
			if (frames.Length == 0) yield break;
			while (ScoreManager.gameOver)
			{
				foreach (var src in frames) {
					if(src != null){
					RenderTexture.active = src;
					temp.ReadPixels (new Rect (0f, 0f, src.width, src.height), 0, 0);
					temp.Apply ();
					RenderTexture.active = null;
					}
					// Each frame is held for 1/fps seconds, for example 1/15 ≈ 0.067 s at 15 fps;
					// a null frame is not drawn but still takes its slot.
					yield return new WaitForSeconds(1f/fps);
				}
			}
		}

		private void share()
		{
			shareSavedFile();
		}
		
		/// <summary>
		/// Setting exactly 100 makes updateProgressBar finish the bar and pop the share button on
		/// its next call.
		/// </summary>
		void OnFileSaved(int id, string filepath)
		{
			file = filepath;
			
			m_Progress = 100;
			
			shareAnimLoaded = true;
		}
		
		void OnFileSaveProgress(int id, float percent)
		{
			// Scales the reported fraction to a percentage, so 0.42 becomes 42.
			m_Progress = percent * 100;
		}

		/// <summary>
		/// Runs every frame from Update: it scales the bar to the current percentage, and when the
		/// save has just finished it runs a one-time step that reveals the share controls.
		/// </summary>
		private void updateProgressBar()
		{
			if (m_Progress <= 100)
			{
				// The bar's width is its full width times the percentage; with a full width of 2
				// and 42% the target is 0.84.
				float barX = (m_Progress * progressBarInitialX) / 100;
				
				photoProgressBar.transform.parent.DOScaleX(barX, 0.1f);
			}
			else
			{
				photoProgressBar.transform.parent.DOScaleX(0f, 0f);
			}
			if (m_Progress==100)
			{
				// Moving past 100 makes this block run only once per save; from then on the bar is
				// collapsed to 0.
				m_Progress =101;

				GameObject shareButton = GameObject.FindGameObjectWithTag("sharePhotoButton");
				setGifTex();
				// Completes and kills the share button's endless spin started by showScreenShot
				// before turning it to (0, 270, 90).
				DOTween.Kill("rotates", true);

				Sequence partPopSeq = DOTween.Sequence();
				partPopSeq.
					Append(
						shareButton.transform.DOLocalRotate(new Vector3(0,270,90), 0.1f)
					);

				if (photoActive)
				{
					partPopSeq.
						Append(shareButton.transform.DOScale(new Vector3(0.7f,0.9f,0.7f), 0.1f)).
						Append(shareButton.transform.DOPunchScale(new Vector3(0.1f,0.1f,0.1f), 0.2f));

					shareThisGif.SetActive(true);
					
				}
					
				partPopSeq.Play();
			
			}
		}
		
		/// <summary>
		/// Fills the "share this GIF" label with the localized text, the current font and its
		/// material, and the font size ScoreManager sets for it.
		/// </summary>
		private void setGifTex()
		{
			TextMesh helper = shareThisGif.GetComponent<TextMesh>();
			LanguageManager languageManager = LanguageManager.Instance;
			helper.text = languageManager.GetTextValue("ShareThisGif").ToUpper();
			helper.font = ScoreManager.currentFont;
			Renderer textRend = helper.GetComponent<Renderer>();
			textRend.sharedMaterial = ScoreManager.currentFont.material;
			helper.fontSize = ScoreManager.GifLabelFontSize;
		}
		
		/// <summary>
		/// Gets the current Unity activity through the Android Java bridge and calls shareIt on a
		/// plugin class with the activity, the saved GIF path and the share message; the calls need
		/// Android to work.
		/// </summary>
		private void shareSavedFile()
		{
			string gifPath = file;

			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"); 
			
			AndroidJavaObject pluginClass = new AndroidJavaObject("sharegif.sharing.com.sharegiflib.DoShare");
			
			pluginClass.Call("shareIt",currentActivity,gifPath,shareMessage);
		}

		/// <summary>
		/// Moves the photo to the centre of the view and shows its share button, spinning while the
		/// GIF is still being saved or fully popped with its label when it is ready.
		/// </summary>
		private void showScreenShot()
		{
			photoActive = true;
			// A pending eject is cancelled so it can't pull the photo back to the holder.
			StopCoroutine("ejectPhoto");
			DOTween.Kill("piceject");
			scoreText.SetActive(false);
			if (!shareAnimLoaded)
			{
				// The clip is saved only if it hasn't been saved yet; the save then reports back
				// through OnFileSaveProgress and OnFileSaved.
				rec.Save();
			}
			notificationController = GameObject.FindGameObjectWithTag("notificationController");

			GameObject shareButton = GameObject.FindGameObjectWithTag("sharePhotoButton");
			NotificationController notificationScript = notificationController.GetComponent<NotificationController>();
			if (!ScoreManager.isFirstRound)
			{
				notificationScript.showLogo = false;
				notificationScript.removeNotifications();

			}
			else
			{
				notificationScript.addBgDark();
			}
			
			// The photo's target is the centre of the main camera's view, 55 units deep.
			Vector3 pointpos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f,0.5f,55f));

			Sequence threeDSeq = DOTween.Sequence();
			
			GameObject picbgparent = picplane.transform.parent.parent.gameObject;
			// The photo's parent is moved up one level before it is moved to the centre;
			// removePhoto moves it back under the holder's parent.
			picbgparent.transform.parent = picbgparent.transform.parent.parent;
			picbgparent.transform.DOMove(pointpos, 0.15f);
			picbgparent.transform.DOScale(new Vector3(1,1,1), 0.3f);
			threeDSeq.Append(
				picbgparent.transform.DORotate(
					new Vector3(
						0,0,6), 0.2f, RotateMode.FastBeyond360
						)
				);
			if (!shareAnimLoaded)
			{
				// While the GIF is unsaved the share button shows small, at 0.3, and spins one
				// turn every 0.3 s without end under the id "rotates" until updateProgressBar
				// kills it.
				threeDSeq.Append(shareButton.transform.DOScale(new Vector3(0.3f,0.3f,0.3f), 0.1f)).
					Append(shareButton.transform.DOPunchScale(new Vector3(0.1f,0.1f,0.1f), 0.2f));
				Sequence rotateSeq = DOTween.Sequence();
				rotateSeq.Append(shareButton.transform.DOBlendableLocalRotateBy(new Vector3(360,0,0), 0.3f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
				rotateSeq.SetLoops(-1);
				rotateSeq.id = "rotates";
				rotateSeq.Play();
			}
			else
			{
				threeDSeq.
					Append(shareButton.transform.DOScale(new Vector3(0.7f,0.9f,0.7f), 0.1f)).
					Append(shareButton.transform.DOPunchScale(new Vector3(0.1f,0.1f,0.1f), 0.2f));

				shareThisGif.SetActive(true);
				setGifTex();
				
			}
			threeDSeq.Play();
			
			sharingCharacter = false;
		}

		public void addScreenShot()
		{
			StartCoroutine("snapScreenShot");
		}
		/// <summary>
		/// After 0.1 s it renders the high-score camera once into rt with the fog start set to 0;
		/// on the first call it goes straight on to read and save the image.
		/// </summary>
		private IEnumerator snapScreenShot()
		{
			yield return new WaitForSeconds(0.1f);

			float initialFogDist = RenderSettings.fogStartDistance;
			RenderSettings.fogStartDistance = 0f;

			TextMesh score = scoreText.GetComponent<TextMesh>();
			score.text = ScoreManager.score.ToString();
			
			if (screenShotAdded)
			{
				Vector3 pointpos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f,0.5f,100f));

				Vector3 movelogohere = new Vector3(pointpos.x, dog.transform.position.y - 7f,pointpos.z);

				Vector3 dogPos = new Vector3 (dog.transform.position.x, dog.transform.position.y - 3f, dog.transform.position.z);
				// The camera is placed beyond the dog, with LerpUnclamped at 1.6 going 60% past
				// dogPos; since movelogohere is 7 below the dog and dogPos 3 below, the camera
				// height is the dog's y - 0.6.
				Vector3 newCameraPos = Vector3.LerpUnclamped(movelogohere, dogPos, 1.6f);

				// The camera height is not allowed below 3.
				if (newCameraPos.y > 3f)
				{
					camera.transform.position = newCameraPos;
				}
				else
				{
					camera.transform.position = new Vector3(newCameraPos.x,3f,newCameraPos.z);
				}
				
				camera.transform.LookAt(
					new Vector3(movelogohere.x,
					            dog.transform.position.y - 0.7f,
					            movelogohere.z));
			}

			camera.enabled = true;
	
			camera.targetTexture = rt;

			Vector3 logoInitialScale = logo.transform.localScale;
			Vector3 logoInitialRot = logo.transform.localEulerAngles;

			if (sharingCharacter)
			{
				// The name mesh's scale, rotation and position are saved before it is shrunk to a
				// tenth and placed at the top centre of the shot, 3 units from the camera;
				// finishSnapScreenShot restores them.
				nameMeshInitialScale = nameMesh.transform.localScale;
				nameMeshInitialRot = nameMesh.transform.localEulerAngles;
				nameMeshInitialPos = nameMesh.transform.position;
				nameMesh.transform.localScale = new Vector3(
					nameMesh.transform.localScale.x/10,
					nameMesh.transform.localScale.y/10,
					nameMesh.transform.localScale.z/10);

				nameMesh.transform.position = camera.ViewportToWorldPoint(new Vector3(0.5f,0.9f,3f));

				// It faces the camera and is then turned 180 degrees about y, the same as the
				// score text below.
				nameMesh.transform.LookAt(camera.transform.position);

				nameMesh.transform.localEulerAngles = new Vector3(
					nameMesh.transform.localEulerAngles.x, 
					nameMesh.transform.localEulerAngles.y-180, 
					nameMesh.transform.localEulerAngles.z);
			}

			if (screenShotAdded)
			{
				
				// The logo is shrunk and placed at the lower right of the shot, 3 units from the
				// camera, then tilted 15 degrees.
				logo.transform.localScale = new Vector3(0.2f,0.2f,0.05f);

				logo.transform.position = camera.ViewportToWorldPoint(new Vector3(0.8f,0.1f,3f));
				
				logo.transform.LookAt(camera.transform.position);

				logo.transform.localEulerAngles = new Vector3(
					logo.transform.localEulerAngles.x-15, 
					logo.transform.localEulerAngles.y,
					logo.transform.localEulerAngles.z);

				if (!sharingCharacter)
				{
					// The score text goes to the top-left corner, except when sharing a character,
					// where the name mesh takes the top.
					scoreText.transform.position = camera.ViewportToWorldPoint(new Vector3(0.03f,0.95f,3f));

					scoreText.transform.LookAt(camera.transform.position);

					scoreText.transform.localEulerAngles = new Vector3(
						scoreText.transform.localEulerAngles.x, 
						scoreText.transform.localEulerAngles.y-180,
						scoreText.transform.localEulerAngles.z);
				}
			}
			camera.Render();
			
			RenderSettings.fogStartDistance = initialFogDist;

			if (screenShotAdded)
			{
				// After rendering, the logo and score text are moved to the origin and the logo's
				// scale and rotation are restored; the logo's position is left at the origin.
				logo.transform.position = new Vector3(0,0,0);
				scoreText.transform.position = new Vector3(0,0,0);
				logo.transform.localScale = logoInitialScale;
				logo.transform.localEulerAngles = logoInitialRot;
			}
			else
			{
				processScreenshot();
			}
		}
		
		/// <summary>
		/// Reads the full resWidth by resHeight rectangle of rt into screenShot, detaches rt from
		/// the camera and clears it, then restores the name mesh if a character was being shared.
		/// </summary>
		private void finishSnapScreenShot()
		{
			RenderTexture.active = rt;
			screenShot.ReadPixels(
				new Rect(0, 0, resWidth, resHeight), 
				0, 
				0);

			screenShot.Apply();
			
			camera.targetTexture = null;
			rt.DiscardContents();

			RenderTexture.active = null;

			if (sharingCharacter)
			{
				nameMesh.transform.localScale = nameMeshInitialScale;
				nameMesh.transform.localEulerAngles = nameMeshInitialRot;
				nameMesh.transform.position = nameMeshInitialPos;
			}
		}

		private void processScreenshot()
		{
			finishSnapScreenShot();
			
			picplane.GetComponent<Renderer>().material.mainTexture = screenShot;
			
			// The PNG is written to MyImage.png under the persistent data path and replaces the
			// previous file each time.
			byte[] bytes = screenShot.EncodeToPNG();
			string destination = Application.persistentDataPath + "/MyImage.png";
			File.WriteAllBytes(destination, bytes);
			
			photoholderthing.SetActive(true);

			// Only the first run marks screenShotAdded, which switches later snapScreenShot calls
			// to the close-up framing.
			if (screenShotAdded)
			{
				ejectPhoto();
			}
			else
			{
				screenShotAdded = true;
			}
		}

		/// <summary>
		/// Makes the photo slide up out of its holder: it is shrunk to 0.25 at once, and after 1 s
		/// it is placed 0.9 below the holder and rises over 2 s to 0.3 above the holder's start
		/// height while the holder sound plays.
		/// </summary>
		private IEnumerator ejectPhoto()
		{
			GameObject picbg = picplane.transform.parent.parent.gameObject;
			
			picbg.transform.DOScale(0.25f, 0f);
			yield return new WaitForSeconds(1f);
			picbg.transform.position = new Vector3(photoholderthing.transform.position.x,photoholderthing.transform.position.y-0.9f,photoholderinitialpos.z + 0.5f);

			
			Sequence picEjectSeq = DOTween.Sequence();
			// startGame, resetButtonHit and showScreenShot kill this sequence by its id to stop
			// the slide.
			picEjectSeq.id = "piceject";
			picEjectSeq.
				Append(picbg.transform.DOMove(new Vector3(photoholderinitialpos.x, photoholderinitialpos.y+0.3f, photoholderinitialpos.z + 0.5f), 2f));
			picEjectSeq.Play();
			
			photoHolderSource.Play();
		}
		
		public void leaderBoardButtonHit()
		{
		}

		public void storeButtonHit()
		{

			// Loads the scene at build index 1.
			Application.LoadLevel(1);
		}
		
		/// <summary>
		/// Sets the main camera's Animator "startGame" trigger.
		/// </summary>
		private void moveCamera() {
			GameObject cameraMain = GameObject.FindGameObjectWithTag("MainCamera");
			
			Animator moveCam= cameraMain.GetComponent<Animator>() ;
			moveCam.SetTrigger("startGame");
		}
		
		/// <summary>
		/// Sets the main camera's Animator "gameOver" trigger.
		/// </summary>
		private void moveCameraBack() {
			GameObject cameraMain = GameObject.FindGameObjectWithTag("MainCamera");
			
			Animator moveCam= cameraMain.GetComponent<Animator>() ;
			moveCam.SetTrigger("gameOver");

		}

		/// <summary>
		/// Reads lastTouched's name, so it has to start while lastTouched is set, as the release
		/// handlers in Update do.
		/// </summary>
		private IEnumerator resetButtonHit () {
			// Every button except the popup button also cancels a photo eject that is still
			// running.
			if (lastTouched.transform.gameObject.name != "popupbutton")
			{
				StopCoroutine("ejectPhoto");
				DOTween.Kill("piceject");
			}
			buttonSource[1].Play();
			yield return new WaitForSeconds(0.2f);
			// After 0.2 s the lock opens and lastTouched is cleared, so a later release without a
			// new touch-down matches nothing.
			buttonHit = false;

			lastTouched = null;
		}
		
		private void moveLogo() {
			// Lifts the logo to y = 100 over 1 s.
			logo.transform.DOMoveY(100f, 1f);
		}
		
		/// <summary>
		/// Resets the last round: it clears the recorder and score, stops the play-button flash,
		/// drops the photo away and sends the camera home before it starts the cannon.
		/// </summary>
		private IEnumerator startGame()
		{
			rec.FlushMemory ();
			shareAnimLoaded = false;
			DOTween.Kill("playButtonFlash");
			DOTween.Kill("flashNotifiationSeq");
			playShadow.SetActive(false);
			playMat.DOColor(Color.black, 0f);

			// This local is the UI text tagged "GOScore", not the field of the same name.
			UnityEngine.UI.Text scoreText = 
				GameObject.FindGameObjectWithTag("GOScore").GetComponent<UnityEngine.UI.Text>();

			scoreText.text = "0";
			ScoreManager.score = 0;
			StopCoroutine("ejectPhoto");
			DOTween.Kill("piceject");

			GameObject picbg = picplane.transform.parent.parent.gameObject;

			
			// The photo drops 10 units in 0.1 s after a 1 s delay.
			picbg.transform.DOMoveY(picbg.transform.position.y-10, 0.1f).
				SetDelay(1f);
			
			CamScript cscript = Cam.GetComponent<CamScript>();
			Cam.transform.DOMove(cscript.initialPos, 3f).SetEase(Ease.InOutExpo);
			// In the first round it waits the camera's full 3 s move before starting; in later
			// rounds it starts at once.
			if (ScoreManager.isFirstRound)
			{
				yield return new WaitForSeconds(3f);
			}
			else
			{
				yield return new WaitForSeconds(0f);
			}


			if (ScoreManager.isEveryPlayEnabled == 1&& Everyplay.IsRecordingSupported())
			{
				// An Everyplay recording starts at 30 fps under the same check runGameOver uses to
				// stop it.
				Everyplay.SetTargetFPS(30);
				Everyplay.StartRecording();
			}

			CannonManager script = cannon.GetComponent<CannonManager>();
			script.startCannon();
			shadow.SetActive(false);
			// The photo holder is hidden 2 s after the cannon starts.
			yield return new WaitForSeconds(2f);
			photoholderthing.SetActive(false);
		}

		/// <summary>
		/// Moves the rigidbody by the normalised direction times speed and frame time; a direction
		/// of (1, 0, 0) at 0.02 s moves 40 × 0.02 = 0.8 units.
		/// </summary>
		private void Move(float v, float h, float x)
		{
			movement.Set(v, h,x);
			
			// Normalise the movement vector and make it proportional to the speed per second.
			movement = movement.normalized * speed * Time.deltaTime;
			
			// Move the player to it's current position plus the movement.
			playerRigidBody.MovePosition(this.transform.position + movement);
		}
	}
}
