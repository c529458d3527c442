/*
 * Runs a multi-screen store menu driven by one button: Start caches scene objects and their
 * starting positions, starts the Soomla store and subscribes to its events. The private load
 * methods (character select, racing, gift) each slide the main menu and camera aside with
 * moveAndSetup and set menuActive. buttonPressed then branches on menuActive to open the gift,
 * start a race or pick a character. reset undoes the layout by tweening objects back to the cached
 * positions. Tweens and coroutines that slide the back and share buttons are tracked by id and
 * name so a press can cancel them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using Assets.SimpleAndroidNotifications;
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;

namespace Soomla.Store.SausageDogDiving {
	public class buyButtonScript : MonoBehaviour {

	
		GameObject backButton;
		Vector3 backButtonInitialPos;
		GameObject buyButtonCoinLabel;
		GameObject buyButtonCoinsNumber;
		GameObject buyButtonPlayIcon;
		GameObject buyButtonPriceNumber;
		GameObject buyButtonGiftLabel;
		SpriteRenderer noConnIcon;

		/// <summary>
		/// Textures swapped onto backgroundPlane: storeMaterial for character select,
		/// racingMaterial for racing, giftMaterial for the gift screen.
		/// </summary>
		public Texture storeMaterial;
		public Texture racingMaterial;
		public Texture giftMaterial;

		bool isRacing;

		CanvasGroup gameOverScoreText;
		CanvasGroup gameOverHighScoreText;
		GameObject charSelectCanvas;
		GameObject mainGame;
		Vector3 gameInitialPos;
		Vector3 charSelectMenuInitialPos;
		Vector3 trackInitialPos;
		GameObject raceTrack;
		Vector3 camInitialPos;
		GameObject cam;
		GameObject presenttop;
		GameObject presentbottom;
		ParticleSystem presentPopParticles;
		Vector3 presenttopinitialpos;
		Vector3 presenttopinitialrot;
		Vector3 presentbottominitialpos;
		GameObject present;
		bool giftOpened;
		GameObject giftCoinText;
		ParticleSystem coinParticles;
		GameObject charMenuCube;
		GameObject charSelectMenu;
		GameObject shareButton;
		Vector3 shareButtonInitialPos;
		GameObject backgroundPlane;
		Vector3 buttonOriginalPos;
		GameObject menu;
		Vector3 menuInitialPos;
		Color buttonInitialColorHigh;
		Color buttonInitialColorLow;
		RacingScript raceScript;
		/// <summary>
		/// Screen state shared by every method: 0 after reset, 1 set by loadCharSelectScene, 2 by
		/// loadRacingScene, 3 by loadGiftScene; buttonPressed and goodUnEquipped branch on it.
		/// </summary>
		int menuActive;

		/// <summary>
		/// Coins rolled by giveGift; giveCoins reads it 1.2 seconds later to credit the balance.
		/// </summary>
		int giftAmmount;

		GameObject dog;


		Vector3 charSelectCanvasInitialPos;
		Vector3 parentInitialPos;

		/// <summary>
		/// Delay chosen by setGiftTimer; it is used for both the notification and the stored reward
		/// time.
		/// </summary>
		TimeSpan time;

		void Start () {
		
			

			// The button material's two shader colours are saved so reset can restore them.
			Renderer rend = gameObject.GetComponent<Renderer>();
			buttonInitialColorHigh = rend.material.GetColor("_ColorHigh");
			buttonInitialColorLow =rend.material.GetColor("_ColorLow");

			parentInitialPos = transform.parent.position;
			
			SoomlaStore.Initialize(new SausageDogAssets());
			
			// These handlers are removed again in OnDestroy; the static store events would
			// otherwise keep calling this component after it is destroyed.
			StoreEvents.OnMarketItemsRefreshFinished += marketitemsrefreshed;
			StoreEvents.OnMarketItemsRefreshFailed += marketitemsfailed;
			StoreEvents.OnMarketItemsRefreshStarted += marketitemsrefreshstart;
			StoreEvents.OnGoodUnEquipped += goodUnEquipped;


			shareButton = GameObject.FindGameObjectWithTag ("newShareButton");

			cam = GameObject.FindGameObjectWithTag ("MainCamera");
			camInitialPos = cam.transform.position;

			noConnIcon = GameObject.FindGameObjectWithTag ("noConnIcon").GetComponent<SpriteRenderer>();
			noConnIcon.gameObject.SetActive (false);

			backButton = transform.parent.FindChild ("backButton").gameObject;
			backButtonInitialPos = backButton.transform.position;
		
			dog = GameObject.FindGameObjectWithTag ("Dog");

			menu = GameObject.FindGameObjectWithTag ("Menu");
			menuInitialPos = menu.transform.position;

			// The coroutine runs one second after this point, after SoomlaStore.Initialize has
			// already been called above.
			StartCoroutine ("addChar");

			shareButtonInitialPos = shareButton.transform.position;

			buyButtonGiftLabel = GameObject.FindGameObjectWithTag ("buyButtonGiftLabel");
			buyButtonCoinLabel = GameObject.FindGameObjectWithTag ("buyButtonDogCoin");
			buyButtonCoinsNumber = GameObject.FindGameObjectWithTag ("coinsNumberLabel");

			buyButtonGiftLabel.SetActive (false);
			buyButtonCoinLabel.SetActive (false); 
			buyButtonCoinsNumber.gameObject.SetActive (false);


			buyButtonPlayIcon = GameObject.FindGameObjectWithTag ("buyButtonPlayIcon");
			buyButtonPlayIcon.SetActive (false);

			buyButtonPriceNumber = GameObject.FindGameObjectWithTag ("buyButtonPrice");

			mainGame = GameObject.FindGameObjectWithTag ("MainGame");
			gameInitialPos = mainGame.transform.position;

		
			buyButtonPriceNumber.gameObject.SetActive (false);

			gameOverScoreText = GameObject.FindGameObjectWithTag ("GOScore").GetComponent<CanvasGroup> ();
		
			gameOverHighScoreText = GameObject.FindGameObjectWithTag ("GOHighScore").GetComponent<CanvasGroup> ();
			raceTrack = GameObject.FindGameObjectWithTag ("Track");
			trackInitialPos = raceTrack.transform.position;
			raceTrack.SetActive (false);

			giftCoinText = GameObject.FindGameObjectWithTag ("giftCoinText");
			presenttop = GameObject.FindGameObjectWithTag ("present_top"); 
			presentbottom = GameObject.FindGameObjectWithTag ("present_bottom"); 
			present = GameObject.FindGameObjectWithTag ("prezzie");
			presentPopParticles = GameObject.FindGameObjectWithTag ("giftpopparticles").GetComponent<ParticleSystem> ();
			present.SetActive (false);

			presenttopinitialpos = presenttop.transform.position;
			presentbottominitialpos = presentbottom.transform.position;
			presenttopinitialrot = presenttop.transform.localEulerAngles;

			charMenuCube = GameObject.FindGameObjectWithTag ("charMenuCube"); 
			charSelectMenu = GameObject.FindGameObjectWithTag ("charSelectMenu"); 
			charMenuCube.SetActive (false);
			// The menu is lowered by 10 before its position is saved, so the saved spot is the
			// hidden start; the +26 tweens in loadCharSelectScene lift it into view, and
			// goodUnEquipped drops it 26 again.
			charSelectMenu.transform.localPosition = new Vector3(charSelectMenu.transform.localPosition.x, charSelectMenu.transform.localPosition.y - 10f, charSelectMenu.transform.localPosition.z);
			charSelectMenuInitialPos = charSelectMenu.transform.localPosition;
			charSelectMenu.SetActive (false);

			// Local position of the button's parent; the gift and racing flows shift the parent
			// away, and giveGift, reset and loadCharSelectScene tween it back to this X or Y.
			buttonOriginalPos = transform.parent.localPosition;

			raceScript = raceTrack.GetComponent<RacingScript> ();

			backgroundPlane = GameObject.FindGameObjectWithTag ("backgroundplane");
			backgroundPlane.SetActive (false);

			RegisterForNotif ();
		}


		void RegisterForNotif ()
		{
		}

		void OnDestroy ()
		{
			StoreEvents.OnMarketItemsRefreshFinished -= marketitemsrefreshed;
			StoreEvents.OnMarketItemsRefreshFailed -= marketitemsfailed;
			StoreEvents.OnMarketItemsRefreshStarted -= marketitemsrefreshstart;
			StoreEvents.OnGoodUnEquipped -= goodUnEquipped;
		}
	



		/// <summary>
		/// Gives and equips char_1 only when its balance is 0, so a player who already owns it is
		/// left unchanged.
		/// </summary>
		IEnumerator addChar()
		{
			yield return new WaitForSeconds(1f);
		
			int balance = StoreInventory.GetItemBalance("char_1");
		
			if(balance == 0) {
			
				StoreInventory.GiveItem("char_1", 1);
			
				StoreInventory.EquipVirtualGood ("char_1");
			}
		
		}

		/// <summary>
		/// Store callback, so it can fire in any screen; in every state except racing (2) it clears
		/// FireDog.lastrand, resets the layout and slides the character menu down 26 units.
		/// </summary>
		public void goodUnEquipped (EquippableVG good)
		{
			if(menuActive!=2) {
			
				FireDog script = dog.GetComponent<FireDog>();
				script.lastrand = 0f;
				reset ();
			
				charSelectMenu.transform.DOLocalMove(new Vector3(charSelectMenu.transform.localPosition.x, charSelectMenu.transform.localPosition.y - 26f, charSelectMenu.transform.localPosition.z), 0.2f);
			}
		}




		public void marketitemsfailed(string error) {

			Debug.Log ("Market Items failed");

		}
		
		public void marketitemsrefreshstart() {
			Debug.Log ("Market Items START Refreshed successfully");

		}

		/// <summary>
		/// The refreshed list is stored in the static ScoreManager.marketItems, where other code
		/// can read it; this method only logs and stores it.
		/// </summary>
		public void  marketitemsrefreshed(List<MarketItem> marketItems) {

			ScoreManager.marketItems = marketItems;

			Debug.Log ("Market Items Refreshed successfully");

		}
		
		
		
		
		

	
		/// <summary>
		/// Shows the character menu at its saved hidden spot along with the track and coin labels,
		/// sets state 2, and then runs the shared slide-away in moveAndSetup.
		/// </summary>
		void loadRacingScene() {
				charSelectMenu.SetActive (true);
				charSelectMenu.transform.localPosition = charSelectMenuInitialPos;
		
				menuActive = 2;
		
				raceTrack.SetActive (true);
				isRacing = true;	
			
				buyButtonCoinLabel.SetActive (true);
				buyButtonCoinsNumber.gameObject.SetActive(true);

			
				backgroundPlane.SetActive (true);
				backgroundPlane.GetComponent<Renderer>().material.mainTexture = racingMaterial;

			moveAndSetup ();
		
		}


		void loadCharSelectScene() {
		
		
			// Coming from any state but racing, the full slide-away runs, and the share button is
			// placed 1.2 units below the back button so both coroutines can slide them in. Coming
			// from racing, that layout is already in place, so only the back button slides back,
			// after a 1.5 second delay.
			if (menuActive != 2) {
				
				moveAndSetup();
			
				shareButton.transform.position = new Vector3(backButton.transform.position.x, backButton.transform.position.y - 1.2f, shareButton.transform.position.z);
				StartCoroutine("moveShareButton");
				StartCoroutine("moveBackButton");
			}
			else if (menuActive == 2) {
				Vector3 fullscreen = Camera.main.ViewportToWorldPoint (new Vector3 (0, 1, 60));
			
				backButton.transform.DOMoveX (fullscreen.x + 0.5f, 0.1f).SetDelay (1.5f);

				ParticleSystem particles = GameObject.FindGameObjectWithTag("charSelectParticles").GetComponent<ParticleSystem>();
				particles.Play ();
				StartCoroutine("moveShareButton");


			}
			// The dog is returned to the origin at unit scale with gravity off and no velocity, so
			// it stays still on the selection screen; reset turns gravity back on.
			GameObject dog = GameObject.FindGameObjectWithTag ("Dog");
			dog.transform.localScale = new Vector3 (1, 1, 1);



			Rigidbody rigb = dog.GetComponent<Rigidbody> ();
			rigb.useGravity = false;
		
			rigb.velocity = Vector3.zero;
			rigb.angularVelocity = Vector3.zero;
			dog.transform.position = Vector3.zero;
			
			

			charMenuCube.SetActive (true);
			charSelectMenu.SetActive (true);
			charSelectMenu.transform.localPosition = charSelectMenuInitialPos;

			backgroundPlane.SetActive (true);
			backgroundPlane.GetComponent<Renderer>().material.mainTexture = storeMaterial;

			GameObject scrollSnapContainer = GameObject.FindGameObjectWithTag ("scrollSnap");
			HorizontalScrollSnap snap = scrollSnapContainer.GetComponent<HorizontalScrollSnap> ();
			// Each visit starts the character carousel at page 0.
			snap.SetPage (0);
			if (menuActive != 2) {
					// The 0.7 second delay matches the slide-away in moveAndSetup; the racing path
					// skips that slide, so it lifts at once.
					charSelectMenu.transform.DOLocalMove (new Vector3 (charSelectMenu.transform.localPosition.x, charSelectMenu.transform.localPosition.y + 26f, charSelectMenu.transform.localPosition.z), 0.5f).SetDelay (0.7f); 
			} else if (menuActive == 2) { 
				charSelectMenu.transform.DOLocalMove (new Vector3 (charSelectMenu.transform.localPosition.x, charSelectMenu.transform.localPosition.y + 26f, charSelectMenu.transform.localPosition.z), 0.5f);
			}
		


			buyButtonGiftLabel.SetActive (false);
			buyButtonCoinLabel.SetActive (false); 
			buyButtonCoinsNumber.gameObject.SetActive (false);
			
			// State is set after both branches above have read the old value.
			menuActive = 1;
			isRacing = false;
			
			buyButtonPlayIcon.SetActive (true);
			buyButtonPriceNumber.SetActive (true);


			transform.parent.DOLocalMoveY (buttonOriginalPos.y, 0.2f);
			
				
		
		
		
		}


		/// <summary>
		/// The present's top and bottom are put back at their saved pose, and the coin text is
		/// scaled to zero, because giveGift moves them away and scales the text up.
		/// </summary>
		void loadGiftScene() {
		
			menuActive = 3;
			backgroundPlane.SetActive (true);

			backgroundPlane.GetComponent<Renderer>().material.mainTexture = giftMaterial;
			moveAndSetup ();
		
		
			present.SetActive (true);
		
			buyButtonGiftLabel.SetActive (true);

		
		
		
		
		
			presenttop.transform.position = presenttopinitialpos; 
			presenttop.transform.localEulerAngles = presenttopinitialrot; 
			presentbottom.transform.position = presentbottominitialpos;
		
		
		
			giftCoinText.transform.localScale = new Vector3 (0f, 0f, 0f);
			// Turns the present to face the camera over 2 seconds, starting after 1 second.
			present.transform.DORotate (new Vector3 (0, 180f, 0f), 2f).SetEase (Ease.InSine).SetDelay (1f);
		
		
		
		
		
		}

		/// <summary>
		/// Called by Invoke from shakeGift, 2.5 seconds after the press. It rolls the amount, pops
		/// the present apart, shows the number and starts the coin particles, and leaves the
		/// crediting to giveCoins.
		/// </summary>
		void giveGift() {
		
			backButton.transform.position = new Vector3(backButtonInitialPos.x, backButtonInitialPos.y + 10f , backButtonInitialPos.z);
		
	
		
		


			// Unity's integer Random.Range excludes the upper bound, so the gift is 40 to 399
			// coins.
			giftAmmount = UnityEngine.Random.Range (40, 400);
		
			Sequence pingPong = DOTween.Sequence();
			pingPong.Append(giftCoinText.transform.DOScale(.1f, .1f));
		
			pingPong.Append(giftCoinText.transform.DOPunchScale(new Vector3(.1f,.1f,.1f), 0.8f, 5, 1f));
			pingPong.Play ();
	
			 
		
			presenttop.transform.DOMoveY (presenttop.transform.position.y + 10f, 0.2f);
			presenttop.transform.DORotate (new Vector3 (0, 45f, -180f), 0.2f);
			presentbottom.transform.DOMoveY (presentbottom.transform.position.y - 10f, 0.5f);

		
			TextMesh textMesh = giftCoinText.GetComponent<TextMesh> ();
			textMesh.text = giftAmmount.ToString ();
		
		
		
			buyButtonGiftLabel.SetActive (false);
			buyButtonCoinLabel.SetActive (false); 
			buyButtonCoinsNumber.gameObject.SetActive (false);
		
			buyButtonPlayIcon.SetActive (true);
		
		
			ParticleSystem coinParticles = GameObject.FindGameObjectWithTag ("coinParticles").GetComponent<ParticleSystem> ();
			CoinParticleScript coinScript = coinParticles.GetComponent<CoinParticleScript> ();
			// The particle count is capped at 70 and each particle counts for mult coins. The
			// division is between integers: for 250 coins, 250 / 70 = 3, so mult is 4. For 69
			// coins, 69 particles are shown and mult is 1. For exactly 70 coins, 70 / 70 = 1, so
			// mult is 2.
			int maxParticles = giftAmmount;
			coinScript.totalParticleCount = giftAmmount;
			int mult = 1;
			if (giftAmmount >= 70) {
				maxParticles = 70;
				float div = giftAmmount / maxParticles;
				mult = Mathf.FloorToInt (div) + 1;

			}
			coinParticles.maxParticles = maxParticles;
			coinParticles.emissionRate = maxParticles;
			coinScript.coinMultiplier = mult;
			coinScript.startPlaying ();
			
			

			// Undoes the 10-unit shift to the left made by shakeGift.
			transform.parent.DOLocalMoveX (buttonOriginalPos.x, 0.2f);
		
		// The next gift timer starts as soon as this gift opens.
		setGiftTimer ();
		
		GameObject stripe = present.transform.FindChild ("stripe").gameObject;
		
		stripe.transform.DOScaleX (1f, 1f);

		presentPopParticles.Play ();	

		StartCoroutine ("giveCoins");


			
		}

	IEnumerator giveCoins() {
	
		yield return new WaitForSeconds (1.2f);
		StoreInventory.GiveItem ("currency_coins", giftAmmount);
	
	}


		/// <summary>
		/// Steps the wait through 3, 6, 30, 60, 180 and 360 minutes, one step per gift, and stays
		/// at 360. The stored timeMultiplier equals the minutes just set. A missing key gives 3
		/// minutes. Example: stored 30 becomes 60, with a one-hour delay.
		/// </summary>
		void setGiftTimer ()
		{
		
		DateTime now = System.DateTime.Now;
			int multiplier = PlayerPrefs.GetInt("timeMultiplier");
		
			if(!PlayerPrefs.HasKey("timeMultiplier")) {
				multiplier = 3;
				time = new TimeSpan (0,3,0); //hours, mins, secs

			}
			else {

				switch(multiplier) {
				
				case 3: multiplier = 6; time = new TimeSpan (0,6,0); 
					break;
				case 6: multiplier = 30;  time = new TimeSpan (0,30,0); 
					break;
				case 30: multiplier = 60;  time = new TimeSpan (1,0,0); 
					break;
				case 60: multiplier = 180; time = new TimeSpan (3,0,0); 
					break;
				case 180: multiplier = 360; time = new TimeSpan (6,0,0); 
					break;
				case 360: time = new TimeSpan (6,0,0); 
					break;
				}
			}

		
			PlayerPrefs.SetInt ("timeMultiplier", multiplier); 


			// Local time when the gift is ready, saved as a string under timeStamp after the
			// notification is scheduled with the same delay.
			DateTime reward = now.Add (time);
		
		LanguageManager lm = LanguageManager.Instance;
		
			string shareTxt = lm.GetTextValue ("GiftReady");

		NotificationManager.SendWithAppIcon (time, "Dive Club", shareTxt, Color.gray, NotificationIcon.Bell);

	
			string stamp = reward.ToString ();
			PlayerPrefs.SetString ("timeStamp", stamp);
		
		}

		/// <summary>
		/// Sets giftOpened right away, so a second press during the 2.5 second shake goes to reset,
		/// which cancels the pending giveGift.
		/// </summary>
		public void shakeGift () {

		AudioSource audiosource = present.GetComponent<AudioSource> ();
		audiosource.Play ();

		giftOpened = true;
			present.transform.DOShakePosition (2.5f, 0.2f, 40, 90f, false);
			Invoke("giveGift",2.5f);

			transform.parent.DOLocalMoveX(transform.parent.localPosition.x - 10f, 0.2f);
		}
	
		/// <summary>
		/// Runs only after charMenuController.select() succeeds. It turns fog back on, plays the
		/// button sound and hides every store element without moving the menu or camera back.
		/// </summary>
		void deactivateStuff() {
			RenderSettings.fog = true;
		
			
			AudioSource audiosource = GetComponent<AudioSource>();
			audiosource.PlayDelayed (0.05f);
			
			charMenuCube.SetActive (false);
			charSelectMenu.SetActive (false);
			raceTrack.SetActive (false);
		
		
			buyButtonPlayIcon.SetActive (false);
			buyButtonGiftLabel.SetActive (false);
			buyButtonCoinLabel.SetActive (false); 
			buyButtonCoinsNumber.gameObject.SetActive (false);
			noConnIcon.gameObject.SetActive (false);

			buyButtonPriceNumber.gameObject.SetActive (false);
			
		
		}



		/// <summary>
		/// Places the back button 4 units left of its start, 1 unit below the top edge of the view
		/// at depth 60; moveBackButton then slides it to the left edge.
		/// </summary>
		void backButtonSetup ()
		{
			Vector3 fullscreen = Camera.main.ViewportToWorldPoint (new Vector3 (0, 1, 60));
			
			backButton.transform.position = new Vector3(backButtonInitialPos.x - 4f, fullscreen.y - 1f, backButton.transform.position.z);
			StartCoroutine ("moveBackButton");
		}

		/// <summary>
		/// Shared slide-away for all three screens. Fog goes off after 0.5 seconds. The menu drops
		/// 5 and the camera shifts 20 to the right, both after 0.5 seconds. Game-over texts are
		/// hidden. extraStuff is set 14 below the camera.
		/// </summary>
		void moveAndSetup ()
		{
			StartCoroutine ("delayFog");
		
		
			AudioSource audiosource = GetComponent<AudioSource>();
			audiosource.PlayDelayed (0.5f);

			
			backButtonSetup();


			// Recaptured on every call, so reset tweens the menu back to where it stood just
			// before this slide.
			menuInitialPos = menu.transform.position;
			GameObject extraStuff = GameObject.FindGameObjectWithTag ("extraStuff");

			extraStuff.transform.position = new Vector3 (extraStuff.transform.position.x, cam.transform.position.y - 14f, extraStuff.transform.position.z);
		
			menu.transform.DOMoveY (menu.transform.position.y - 5f, 0.7f).SetDelay (0.5f);
		
			gameOverScoreText.alpha = 0;
			gameOverHighScoreText.alpha = 0;
			cam.transform.DOMoveX (cam.transform.position.x + 20f, 0.3f).SetDelay (0.5f);
		}

		IEnumerator delayFog() {
			yield return new WaitForSeconds(0.5f);

			RenderSettings.fog = false;
			
		}

		/// <summary>
		/// The tween is given the id backButton so buttonPressed can kill it if the user acts
		/// before it finishes.
		/// </summary>
		IEnumerator moveBackButton() {
		yield return new WaitForSeconds (1.6f);
		
		Vector3 topCorner = Camera.main.ViewportToWorldPoint (new Vector3 (0, 1, 60));
		Tween backTween = backButton.transform.DOMove (new Vector3(topCorner.x + 0.5f, backButton.transform.position.y, backButton.transform.position.z), 0.5f);
			backTween.id = "backButton";
		}


	IEnumerator moveShareButton() {
		yield return new WaitForSeconds (1.7f);
		Vector3 topCorner = Camera.main.ViewportToWorldPoint (new Vector3 (0, 1, 60));
	// Its Y follows the back button's Y at this moment, keeping the share button 1.2 below it.
	Tween shareTween = shareButton.transform.DOMove (new Vector3(topCorner.x + 0.5f, backButton.transform.position.y - 1.2f, shareButton.transform.position.z), 0.5f);
	shareTween.id = "shareButton";
	}


		/// <summary>
		/// Returns everything to the game-over layout and sets state 0. It cancels a pending
		/// giveGift and restores the button colours. It refreshes the coin label from the store
		/// balance, moves the camera back to its saved X and turns dog gravity back on.
		/// </summary>
		void reset() {
		
			CancelInvoke("giveGift");
			RenderSettings.fog = true;
		
			Renderer rend = gameObject.GetComponent<Renderer>();
			rend.material.SetColor ("_ColorHigh", buttonInitialColorHigh);
			rend.material.SetColor ("_ColorLow", buttonInitialColorLow);

			GameObject stripe = present.transform.FindChild ("stripe").gameObject;
		
			stripe.transform.DOScaleX (0f, 0f);
		
			shareButton.transform.position = shareButtonInitialPos;
		
		
			ParticleSystem coinParticles = GameObject.FindGameObjectWithTag ("coinParticles").GetComponent<ParticleSystem> ();
			coinParticles.SendMessage ("stopPlaying");
		
			Text text = GameObject.FindGameObjectWithTag ("GOCoinsText").GetComponent<Text> ();
			int currency = StoreInventory.GetItemBalance ("currency_coins");
			text.text = currency.ToString ();
		
			transform.parent.DOLocalMoveX (buttonOriginalPos.x, 0.2f);
			charMenuCube.SendMessage("removeSelectedObject");
		
			Sequence menuSequence = DOTween.Sequence ();
			menuSequence.AppendInterval (0.5f);
			// After 0.5 seconds, the menu first jumps to its saved X and Z while keeping its
			// current Y, then rises to the full saved position over 0.5 seconds.
			menuSequence.Append (menu.transform.DOMove (new Vector3 (menuInitialPos.x, menu.transform.position.y, menuInitialPos.z), 0f));
			menuSequence.Append (menu.transform.DOMove (menuInitialPos, 0.5f));
			menuSequence.Play ();
		
		
		
			charMenuCube.SetActive (false);
			charSelectMenu.SetActive (false);
			menuActive = 0;
			gameOverScoreText.alpha = 1;
			gameOverHighScoreText.alpha = 1;
		
			cam.transform.DOMoveX (camInitialPos.x, 0.3f);
		
		
			raceTrack.SetActive (false);
			giftOpened = false;
			present.SetActive (false);
		
			buyButtonPlayIcon.SetActive (false);
			buyButtonGiftLabel.SetActive (false);
			buyButtonCoinLabel.SetActive (false); 
			buyButtonCoinsNumber.gameObject.SetActive (false);
			
			Rigidbody rigb = dog.GetComponent<Rigidbody> ();
			rigb.useGravity = true;
			
			// This sets the global physics gravity, so it affects every rigidbody in the scene,
			// not only the dog.
			Physics.gravity = new Vector3(0, -500.0F, 0);
			
			
			// Delayed 0.3 seconds so the plane stays up while the camera tween, also 0.3 seconds,
			// moves back.
			Invoke("disableBackgroundPlane",0.3f);
			
		}

		void disableBackgroundPlane() {
			backgroundPlane.SetActive (false);
		}


		/// <summary>
		/// Pending slide-in coroutines and their tweens are stopped first, so they don't fight the
		/// moves made by whichever branch runs below.
		/// </summary>
		void buttonPressed () {
			StopCoroutine("moveShareButton");
			DG.Tweening.DOTween.Kill("shareButton");
			StopCoroutine ("moveBackButton");
			DG.Tweening.DOTween.Kill("backButton");
			// The gift screen takes two presses: the first shakes and opens the present, and the
			// second resets.
			if(menuActive == 3 && !giftOpened) {
			
				shakeGift ();

				GameObject container = GameObject.FindGameObjectWithTag("notificationContainer");
				GameObject notif = container.transform.FindChild ("freegift_notification").gameObject;
				notif.SendMessage ("moveNotificationBack");
			}
			else if (menuActive == 3 && giftOpened) {
				reset ();
			
			
			}
			else if (menuActive == 2) {
				GameObject container = GameObject.FindGameObjectWithTag("notificationContainer");
				GameObject notif = container.transform.FindChild ("getdogs_notification").gameObject;
				notif.SendMessage ("moveNotificationBack");

				// In racing, the press lowers the button 5 units and pushes the back button left
				// before RacingScript.Run starts the race.
				transform.parent.DOLocalMoveY(transform.parent.localPosition.y - 5f, 0.2f);
				backButton.transform.DOMoveX(backButton.transform.position.x - 5f, 0.1f);


				raceScript.Run();
			}
			else if (menuActive == 1) {
			
				charMenuController script = charMenuCube.GetComponent<charMenuController>();
				if(script.select()) {
						deactivateStuff();
				}
			
			}
		
		}
}
}
