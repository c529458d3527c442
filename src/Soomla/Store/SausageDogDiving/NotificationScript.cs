/*
 * Runs one sliding game-over panel or settings row, chosen by the GameObject's name. Start
 * restores the saved replay and volume settings, finds shared scene objects by tag, parks the
 * panel 20 units to the left and tweens it back in, then picks a localization key from the name.
 * The getLanguage coroutine picks a language code, and the OnChangeLanguage callback sets the
 * shared font and size on ScoreManager and rewrites each cached TextMesh. While
 * ScoreManager.gameOver is set, Update raycasts the first touch: a press pushes a button in Z, and
 * a release acts on the hit button's name and resets the press flag. Restore-purchase results come
 * back through StoreEvents and show a short alert.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using SmartLocalization;
using Soomla.Store;

namespace Soomla.Store.SausageDogDiving {

	public class NotificationScript : MonoBehaviour {

		public GameObject cannon;
		private Rigidbody playerRigidBody;
		/// <summary>
		/// Set on the first press of a "notificationButtons" collider and cleared by resetButtonHit
		/// 0.5 s after a release, so holding a touch pushes a button in only once.
		/// </summary>
		private bool buttonHit;
		private Vector3 movement;
		/// <summary>
		/// The off-screen spot 20 units left of center; each slide-out tweens X back to
		/// initialPos.x.
		/// </summary>
		private Vector3 initialPos;
		private Vector3 center;
		private Vector3 gameInitialPos;
		private float speed = 40f;
		private GameObject mainGame;
		private bool giftOpened;
		private CanvasGroup gameOverScoreText;
		private CanvasGroup gameOverHighScoreText;
		private GameObject buyButton;
		private TextMesh[] texts;
		/// <summary>
		/// Localization key shown by every child TextMesh. Start picks it from the GameObject's
		/// name, and the replay and sound toggles swap it.
		/// </summary>
		private string textstring;
		private GameObject settingsMenu;
		private Vector3 settingsMenuInitialPos;
		private Vector3 languageMenuInitialPos;
		private GameObject languageMenu;
		/// <summary>
		/// Starts as the local position of the child tagged "notificationButtons". Each press
		/// replaces it, and each release tweens the button's local Z back to its z.
		/// </summary>
		private Vector3 buttonInitialPos;
		private GameObject menu;
		private AudioSource buttonSource;
		
		
		void Start () {
		

			// Removed again in OnDestroy, so a destroyed panel gets no restore callbacks.
			StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;

			// Replay setting is saved as an int. A missing key means off (0), and only 1 counts as
			// on when the row is built.
			if (PlayerPrefs.HasKey ("isEveryPlayEnabled")) {
				ScoreManager.isEveryPlayEnabled = PlayerPrefs.GetInt ("isEveryPlayEnabled");
				
			} else {
				ScoreManager.isEveryPlayEnabled = 0;
			}

			

			// With no saved volume, sound starts at full volume, 1.0.
			if (PlayerPrefs.HasKey ("volume")) {
				AudioListener.volume = PlayerPrefs.GetFloat ("volume");
			} else {
				AudioListener.volume = 1.0f;
			}


			GameObject ch = GameObject.FindGameObjectWithTag("chName");

			menu = GameObject.FindGameObjectWithTag("Menu");
			buttonSource = menu.GetComponent<AudioSource>();

			settingsMenu = GameObject.FindGameObjectWithTag("settingsMenu");
			settingsMenuInitialPos = settingsMenu.transform.position;

			mainGame = GameObject.FindGameObjectWithTag("MainGame");
			gameOverScoreText = GameObject.FindGameObjectWithTag("GOScore").GetComponent<CanvasGroup>();
			gameOverHighScoreText = GameObject.FindGameObjectWithTag("GOHighScore").GetComponent<CanvasGroup>();
			gameInitialPos = mainGame.transform.position;

			// Example: a panel placed at x = 5 keeps center.x = 5, is moved to x = -15, which
			// becomes initialPos.x, and then tweens to 5 over 0.5 s.
			center = transform.position;
			transform.position = new Vector3 (transform.position.x - 20, transform.position.y, transform.position.z); 
			initialPos = transform.position;

			DOTween.Init ();
			transform.DOMoveX (center.x, 0.5f);

			buyButton = GameObject.FindGameObjectWithTag ("buyButton");
			languageMenu = GameObject.FindGameObjectWithTag ("languageMenu");

			// If several children carry the tag, the last one in child order sets
			// buttonInitialPos.
			for (int i = 0; i < transform.childCount; i++) {
				Transform child = transform.GetChild(i);
				if (child.gameObject.tag == "notificationButtons") {
					buttonInitialPos = child.localPosition;
				}
			}

			// Panel names with no case, the default, leave textstring at null.
			switch (transform.name) {
			case "freegift_notification":
				textstring = "Notifications.FreeGift";
				break;
				
			case "watchvideo_notification":
				textstring = "Notifications.EarnCoins";
				break;
				
			case "getdogs_notification":
				textstring = "Notifications.GetChars";
				break;
				
			case "watchreplay_notification":
				textstring = "Notifications.WatchReplay";
				break;

			case "lang_settings":
				textstring = "Settings.Language";
				break;

			case "restorep_settings":
				textstring = "Settings.RestorePurchases";
				break;

			case "sound_settings":
				
				// GetComponentsInChildren also returns a renderer on this object itself. All are
				// hidden, then index 0 (audible) or index 1 (muted) is shown, so the icons depend
				// on renderer order.
				SpriteRenderer[] btnss = GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer btnsss in btnss) {
					btnsss.enabled = false;
				}

				if (AudioListener.volume > 0) {
				
					textstring = "Settings.SoundOn";
					
					btnss[0].enabled = true;
				} else {
					
					textstring = "Settings.SoundOff";
					
					btnss[1].enabled = true;
				}

				break;

			case "replay_settings":
				
				SpriteRenderer[] btns = GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer btnsss in btns) {
					btnsss.enabled = false;
				}

				// Any value other than 1 shows the replay-off text and icon.
				if (ScoreManager.isEveryPlayEnabled == 1) {
					
					textstring = "Settings.ReplayOn";
					
					btns[0].enabled = true;
				} else {
					
					textstring = "Settings.ReplayOff";
					
					btns[1].enabled = true;
				}

				break;

				
			default:
				
				break;
			}

			// Cached once here. OnChangeLanguage and both toggles write only to these meshes.
			texts = GetComponentsInChildren<TextMesh> ();
			StartCoroutine ("getLanguage");
		}

		/// <summary>
		/// Every instance gets this event. Only the "restorep_settings" panel shows the result.
		/// </summary>
		void onRestoreTransactionsFinished(bool success) {
			if (transform.name == "restorep_settings" && success) {
				StartCoroutine("restoreSuccessful");
			} else if (transform.name == "restorep_settings" && !success) {
				StartCoroutine("restoreFailed");
			}
		}

		/// <summary>
		/// Only one initialText is kept, so when the alert ends every mesh gets the text the last
		/// mesh had. Only the first TextMesh is tinted. The panel slides out after 1 s, and the
		/// text and color come back 2 s after that.
		/// </summary>
		IEnumerator restoreSuccessful() {
			
			string initialText = string.Empty;
			TextMesh[] texo = GetComponentsInChildren<TextMesh> ();
			TextMesh texty2 = GetComponentInChildren<TextMesh> ();
			foreach (TextMesh texty in texo) {
				initialText = texty.text;
				LanguageManager lm = LanguageManager.Instance;
				texty.text = lm.GetTextValue("Alert.Success").ToUpper();
			}
			
			Color initialColor = texty2.color;
			// Fixed alert tint, with components in Unity's 0-1 range. The original color is saved
			// just above and put back at the end.
			texty2.color = new Color(1f, 0.40392157f, 0.4745098f );
			yield return new WaitForSeconds (1);
			transform.DOMoveX (initialPos.x, 0.5f);
			yield return new WaitForSeconds (2);
			foreach (TextMesh texty in texo) {
				texty.text = initialText;
			}
			texty2.color = initialColor;
			
		}

		/// <summary>
		/// Same alert as restoreSuccessful, but the panel stays in place and the text and color
		/// come back after 2 s.
		/// </summary>
		IEnumerator restoreFailed() {
			
			string initialText = string.Empty;
			TextMesh[] texo = GetComponentsInChildren<TextMesh> ();
			TextMesh texty2 = GetComponentInChildren<TextMesh> ();
			foreach (TextMesh texty in texo) {
				initialText = texty.text;
				LanguageManager lm = LanguageManager.Instance;
				texty.text = lm.GetTextValue("Alert.Failed").ToUpper();
			}
			
			Color initialColor = texty2.color;
			texty2.color = new Color(1f, 0.40392157f, 0.4745098f );
			yield return new WaitForSeconds (2);
			foreach (TextMesh texty in texo) {
				texty.text = initialText;
			}
			texty2.color = initialColor;
			
		}

		/// <summary>
		/// Subscribes before calling ChangeLanguage, so this instance's OnChangeLanguage runs for
		/// the language chosen below.
		/// </summary>
		IEnumerator getLanguage() {
			LanguageManager languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += OnChangeLanguage;
			// Read before the wait. A missing key gives an empty string, but the branch below then
			// replaces it.
			string selectedLanguage = PlayerPrefs.GetString ("Language");
			
			yield return new WaitForSeconds(0.5f);
			// Only with no saved choice is the system language mapped to a code. Example: a German
			// system gives "de". "Chinese" and "ChineseSimplified" both give "zh-CHS", and
			// unlisted languages fall back to "en". The result is not written back to PlayerPrefs.
			if (!PlayerPrefs.HasKey ("Language")) {
				string systemlang = Application.systemLanguage.ToString();
				selectedLanguage = "en";
				
				switch (systemlang) {
				case "English":
					selectedLanguage = "en";
					break;
				case "French":
					selectedLanguage = "fr";
					break;
				case "Spanish":
					selectedLanguage = "es";
					break;
				case "Russian":
					selectedLanguage = "ru";
					break;
				case "Italian":
					selectedLanguage = "it";
					break;
				case "German":
					selectedLanguage = "de";
					break;
				case "Portuguese":
					selectedLanguage = "pt";
					break;
				case "Korean":
					selectedLanguage = "ko";
					break;
				case "Japanese":
					selectedLanguage = "ja";
					break;
				case "Arabic":
					selectedLanguage = "ar";
					break;
				case "Indonesian":
					selectedLanguage = "id";
					break;
				case "Thai":
					selectedLanguage = "th";
					break;
				case "Vietnamese":
					selectedLanguage = "vi";
					break;
				case "Dutch":
					selectedLanguage = "nl";
					break;
				case "Norwegian":
					selectedLanguage = "no";
					break;
				case "Finnish":
					selectedLanguage = "fi";
					break;
				case "Greek":
					selectedLanguage = "el";
					break;
				case "Swedish":
					selectedLanguage = "sv";
					break;
				case "Danish":
					selectedLanguage = "da";
					break;
				case "ChineseSimplified":
					selectedLanguage = "zh-CHS";
					break;
				case "ChineseTraditional":
					selectedLanguage = "zh-CHT";
					break;
				case "Chinese":
					selectedLanguage = "zh-CHS";
					break;
				default:
					selectedLanguage = "en";
					break;
				}
				
			}
			
			languageManager.ChangeLanguage (selectedLanguage);
			
			
		}
		
		/// <summary>
		/// The font and GifLabelFontSize are reset before the switch, so codes with no case, and
		/// cases that don't set them, keep the EN font and 90. size starts at 120 for the same
		/// reason. Example: "fr" gives size 60, GifLabelFontSize 80 and the EN font.
		/// </summary>
		private void OnChangeLanguage(LanguageManager thisLanguageManager) {
			
			SmartCultureInfo currentCulture = thisLanguageManager.CurrentlyLoadedCulture;
			string currentlyLoaded = currentCulture.languageCode;
			int size = 120;
			ScoreManager.currentFont = Resources.Load("EN") as Font;
			ScoreManager.GifLabelFontSize = 90;
			
			switch (currentlyLoaded) {
				
			case "zh-CHT": 
				size = 120;
				ScoreManager.currentFont = Resources.Load("ZHT") as Font;
				break;
				
			case "zh-CHS":
				size = 120;
				ScoreManager.currentFont = Resources.Load("ZHS") as Font;
				break;
				
			case "en":
				size = 80;
				ScoreManager.GifLabelFontSize = 90;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "fr":
				size = 60;
				ScoreManager.GifLabelFontSize = 80;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "es":
				size = 60;
				ScoreManager.GifLabelFontSize = 70;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "ru":
				size = 60;
				ScoreManager.GifLabelFontSize = 90;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "it":
				size = 55;
				ScoreManager.GifLabelFontSize = 85;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "de":
				size = 60;
				ScoreManager.GifLabelFontSize = 90;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "pt":
				size = 60;
				ScoreManager.GifLabelFontSize = 60;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "ko":
				size = 60;
				ScoreManager.currentFont = Resources.Load("KO") as Font;
				break;
				
			case "zh":
				size = 60;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "ja":
				size = 65;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "ar":
				size = 60;
				ScoreManager.currentFont = Resources.Load("AR") as Font;
				break;
				
			case "id":
				size = 60;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "th":
				size = 60;
				ScoreManager.currentFont = Resources.Load("TH") as Font;
				break;
				
			case "vi":
				size = 60;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "nl":
				size = 60;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "no":
				size = 60;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "fi":
				size = 60;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "el":
				size = 60;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "sv":
				size = 60;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			case "da":
				size = 60;
				ScoreManager.currentFont = Resources.Load("EN") as Font;
				break;
				
			default:
				
				break;
			}
			
			// Each cached mesh gets the shared font and that font's material, then the upper-cased
			// text for textstring in the loaded language.
			foreach (TextMesh texty in texts) {
				
				texty.font = ScoreManager.currentFont;
				
				Renderer rd = texty.GetComponent<Renderer>();
				rd.sharedMaterial = ScoreManager.currentFont.material;
				
				string textyLabel = thisLanguageManager.GetTextValue(textstring).ToUpper();
				texty.text = textyLabel;
				
				// For the two Chinese codes, a label containing that small-caps sequence gets
				// looser line spacing (0.90 or 0.80) and offsetZ 1. Every other label uses 0.70
				// and 0.
				if ((currentlyLoaded == "zh-CHT") || (currentlyLoaded == "zh-CHS")) {
					
					if (textyLabel.Contains("ᴇᴠᴇʀʏᴘʟᴀʏ") && currentlyLoaded == "zh-CHT") {
						
						texty.lineSpacing = 0.90f;
						texty.offsetZ = 1f;
						
					} else if (textyLabel.Contains("ᴇᴠᴇʀʏᴘʟᴀʏ") && currentlyLoaded == "zh-CHS") {
						
						texty.lineSpacing = 0.80f;
						texty.offsetZ = 1f;
						
					} else {
						
						texty.lineSpacing = 0.70f;
						texty.offsetZ = 0f;
						
					}
					
				} else {
					texty.lineSpacing = 0.70f;
					texty.offsetZ = 0f;
				}
				
				// Applied last, after the font and text are set.
				texty.fontSize = size;
			}
		}

		/// <summary>
		/// Splits on single spaces and adds each word plus a space, counting only the letters of
		/// the words. Once the count passes lineLength, a newline goes after that word and the
		/// count restarts. Example: "aa bbb cc" with 4 gives "aa bbb \ncc ", since 2+3 = 5 &gt; 4.
		/// The result always ends with a space.
		/// </summary>
		public static string SpliceText(string inputText, int lineLength) {
			string[] words = inputText.Split(" "[0]);
			int currentCharCount = 0;
			string returnedText = string.Empty;
			for (int i = 0; i < words.Length; i += 1) {
				returnedText = returnedText + words[i] + " ";
				currentCharCount += words[i].Length;
				if (currentCharCount > lineLength) {
					returnedText += "\n";
					currentCharCount = 0;
				}
			}
			return returnedText;
		}


		/// <summary>
		/// Same slide-out as moveNotification: back to the off-screen X in 0.5 s.
		/// </summary>
		private void moveNotificationBack() {
			transform.DOMoveX (initialPos.x, 0.5f);
		}

		void Update() {
			bool test = false;
			
			if (ScoreManager.gameOver) {
				
				// && binds tighter than ||, so this is (touch began) or test. test is always false
				// here, so only a real touch counts.
				if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || test) {
					Ray ray2 = Camera.main.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit2;
					// Only colliders tagged "notificationButtons" react to a press.
					if (Physics.Raycast (ray2, out hit2) && hit2.transform.tag == "notificationButtons") {
						if (!buttonHit) {
							
							buttonHit = true;
							
							// Jumps any running forward tween with that id to its end before the
							// new push starts.
							DOTween.Kill("moveNotificationButtonFwd", true);
							
							// Keeps the hit's world x and y but a fixed z of -0.839. The release
							// tweens the button's local Z to this z.
							buttonInitialPos = new Vector3(hit2.transform.position.x, hit2.transform.position.y, -0.839f);
							
							// Pushes the button in to local Z -0.3 over 0.1 s.
							hit2.transform.DOLocalMoveZ(-0.3f, 0.1f);

							buttonSource.Play();
							
						}
					}
				}

				if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || test) {
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit;
					if (Physics.Raycast (ray, out hit)) {
					

						// The button name and the panel's own name both select the action. Each
						// instance raycasts the same touch, so the offer buttons and the replay and
						// sound toggles also check transform.name to act only once.
						if (hit.transform.gameObject.name == "giftnotificationbutton" && transform.name == "freegift_notification") {

							Debug.Log (hit.transform.gameObject.name);

							// Ends any tween with id "piceject" at its final value before leaving
							// for the gift scene.
							DOTween.Complete("piceject");
							DOTween.Kill("moveNotificationButtonBack", false);
							
							hit.transform.DOLocalMoveZ(buttonInitialPos.z, 0.1f);
							
							// SendMessage runs loadGiftScene on any component of the buy-button
							// object that has it.
							buyButton.SendMessage("loadGiftScene");
							
							
						} else if (hit.transform.gameObject.name == "videonotificationbutton" && transform.name == "watchvideo_notification") {
							
							playVideo ();
							
							DOTween.Kill("moveNotificationButtonBack", false);
							
							hit.transform.DOLocalMoveZ(buttonInitialPos.z, 0.1f);
							
							// Slides this button's parent panel off-screen after the ad call.
							hit.transform.parent.transform.DOMoveX(initialPos.x, 0.5f);
							
						} else if (hit.transform.gameObject.name == "dogsnotificationbutton" && transform.name == "getdogs_notification") {

							DOTween.Complete("piceject");
							
							loadRacingScene ();
							
							DOTween.Kill("moveNotificationButtonBack", false);
							
							hit.transform.DOLocalMoveZ(buttonInitialPos.z, 0.1f);
							
						} else if (hit.transform.gameObject.name == "startdogsbutton") {

							DOTween.Complete("piceject");
							
							// Unlike the other slide-outs, this one tweens the parent's local X,
							// not its world X.
							hit.transform.parent.transform.DOLocalMoveX(initialPos.x, 0.5f);
							
							DOTween.Kill("moveNotificationButtonBack", false);
							
							hit.transform.DOLocalMoveZ(buttonInitialPos.z, 0.1f);
							
							startRacingScene ();
							
						} else if (hit.transform.gameObject.name == "settings_languagebtn") {
							
							DOTween.Kill("moveNotificationButtonBack", false);
							
							hit.transform.DOLocalMoveZ(buttonInitialPos.z, 0.1f);
							
							
							// World point at the center of the viewport, 60 units in front of the
							// camera. Only its X is used as the language menu's target.
							Vector3 languageMenuLeftPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 60.0f));
							
							
							// Activated before the tween so the menu is visible while it slides
							// in.
							languageMenu.SetActive(true);
							
							languageMenu.transform.DOMoveX(languageMenuLeftPos.x, 0.3f);

							// The settings menu goes back to the position saved in Start, and the
							// row leaves 0.1 s later.
							settingsMenu.transform.DOMove(settingsMenuInitialPos, 0.3f);
							
							hit.transform.parent.transform.DOMoveX(initialPos.x, 0.5f).SetDelay(0.1f);
							
							
						} else if (hit.transform.gameObject.name == "settings_restorepbtn") {

							// The result arrives later through onRestoreTransactionsFinished,
							// which runs the success or failure alert.
							SoomlaStore.RestoreTransactions();
							
							DOTween.Kill("moveNotificationButtonBack", false);
							
							hit.transform.DOLocalMoveZ(buttonInitialPos.z, 0.1f);
							
						} else if (hit.transform.gameObject.name == "settings_replay" && transform.name == "replay_settings") {
							
							// Only renderers named "sound_on" or "sound_off" are hidden, but the
							// index 0 or 1 shown below comes from the full renderer array.
							SpriteRenderer[] btns = GetComponentsInChildren<SpriteRenderer>();
							foreach (SpriteRenderer btnsss in btns) {
								string renderName = btnsss.transform.name;
								if (renderName == "sound_on" || renderName == "sound_off") {
								btnsss.enabled = false;
								}
							}

							// Flips between 0 and 1. Any non-zero value counts as on and becomes
							// 0.
							if (ScoreManager.isEveryPlayEnabled != 0) {
								
								textstring = "Settings.ReplayOff";
								ScoreManager.isEveryPlayEnabled = 0;
								
								btns[1].enabled = true;
								
							} else {
								
								textstring = "Settings.ReplayOn";
								ScoreManager.isEveryPlayEnabled = 1;
								
								btns[0].enabled = true;
								
							}


							PlayerPrefs.SetInt("isEveryPlayEnabled", ScoreManager.isEveryPlayEnabled);


							// Rewrites the text in the current language with the new key. The font
							// and size set by OnChangeLanguage stay as they are.
							LanguageManager lm = LanguageManager.Instance;
							foreach (TextMesh texty in texts) {
								texty.text = lm.GetTextValue(textstring).ToUpper();
							}
							
							DOTween.Kill("moveNotificationButtonBack", false);
							
							hit.transform.DOLocalMoveZ(buttonInitialPos.z, 0.1f);

						} else if (hit.transform.gameObject.name == "settings_sound" && transform.name == "sound_settings") {
							
							SpriteRenderer[] btns = GetComponentsInChildren<SpriteRenderer>();
							foreach (SpriteRenderer btnsss in btns) {
								string renderName = btnsss.transform.name;
								if (renderName == "sound_on" || renderName == "sound_off") {
									btnsss.enabled = false;
								}
							}
							
							// Any volume above 0 mutes to 0. Otherwise volume goes back to full
							// (1), not to an earlier level.
							if (AudioListener.volume > 0) {
								
								AudioListener.volume = 0;
								
								textstring = "Settings.SoundOff";
								
								btns[1].enabled = true;

								
							} else {
								
								AudioListener.volume = 1;
								
								textstring = "Settings.SoundOn";
								
								btns[0].enabled = true;

								
							}

							// Saved so Start restores the same volume on the next load.
							PlayerPrefs.SetFloat("volume", AudioListener.volume);
							
							LanguageManager lm = LanguageManager.Instance;
							foreach (TextMesh texty in texts) {
								texty.text = lm.GetTextValue(textstring).ToUpper();
							}
							
							DOTween.Kill("moveNotificationButtonBack", false);
							
							hit.transform.DOLocalMoveZ(buttonInitialPos.z, 0.1f);
							
						} else if (hit.transform.gameObject.name == "replaynotificationbutton") {
							
							// Plays the last Everyplay recording.
							Everyplay.PlayLastRecording();
							
							DOTween.Kill("moveNotificationButtonBack", false);
							
							hit.transform.DOLocalMoveZ(buttonInitialPos.z, 0.1f);
							
						}  

					}
					// Scheduled on every release, even one over no collider, so a press always
					// ends.
					Invoke ("resetButtonHit",0.5f);

				} 
			}
				
		}

		void startRacingScene () {

		}

		/// <summary>
		/// Hands the scene change to the buy-button object through SendMessage.
		/// </summary>
		void loadRacingScene () {
			
			buyButton.SendMessage("loadRacingScene");
			
		}

		/// <summary>
		/// Shows the rewarded ad only if one is ready. Otherwise the tap does nothing besides the
		/// button and panel tweens.
		/// </summary>
		void playVideo () {

            if (Heyzap.HZIncentivizedAd.IsAvailable()) {
                Heyzap.HZIncentivizedAd.Show();
            }

		}
		
		void moveNotification () {
			transform.DOMoveX (initialPos.x, 0.5f);
		}

		/// <summary>
		/// Sends "reset" to the object tagged "Track".
		/// </summary>
		public void moveMenuBack() {

			GameObject track = GameObject.FindGameObjectWithTag("Track");
			track.SendMessage("reset");
		}

		void resetButtonHit() {
			buttonHit = false;
		}

		/// <summary>
		/// Removes both handlers added in Start and getLanguage, so the shared LanguageManager and
		/// StoreEvents don't call back into a destroyed panel.
		/// </summary>
		void OnDestroy() {
			StoreEvents.OnRestoreTransactionsFinished -= onRestoreTransactionsFinished;
			LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
		
		/// <summary>
		/// Example: input (1, 0, 1) normalizes to about (0.707, 0, 0.707). With speed 40 and a 0.02
		/// s frame, each of those axes moves about 0.566 units.
		/// </summary>
		void Move(float v, float h, float x)
		{
			// Set the movement vector based on the axis input.
			movement.Set(v, h, x);
			
			// Normalise the movement vector and make it proportional to the speed per second.
			movement = movement.normalized * speed * Time.deltaTime;
			
			// Move the player to it's current position plus the movement.
			playerRigidBody.MovePosition(transform.position + movement);
		}
	}
}
