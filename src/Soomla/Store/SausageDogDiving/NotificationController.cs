/*
 * Drives the game-over and settings screens by tweening scene objects with DOTween. Start finds
 * tagged objects, records the starting state of the logo, settings menu and background, and builds
 * a paused, reusable logo sequence. addGameOverNotification picks which notification panels apply
 * and drops them into a stack, while removeNotifications slides them back and then runs the
 * delayed moveLogo coroutine or replays the logo sequence. The settingsShowing flag links the
 * settings methods to background removal. String tween ids such as "moveNotifications" and
 * "moveLogo" let later calls kill earlier tweens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Heyzap;
using Soomla.Store;

namespace Soomla.Store.SausageDogDiving
{
	public class NotificationController : MonoBehaviour {
		/// <summary>
		/// Indexed directly: Start reads element 1 and addGameOverNotification reads elements 0 to
		/// 3, so the array needs at least four entries.
		/// </summary>
		public GameObject[] notifications;
		List<GameObject> objectList;
		bool notificationsAdded;
		ParticleSystem coinParticles;
		GameObject videoButton, settingsMenu;
		Vector3 settingsMenuInitialPos;
		/// <summary>
		/// The world x that removeNotifications slides every panel back to, taken from element 1 in
		/// Start.
		/// </summary>
		float notificationInitialX;
		GameObject logo, moveLogoHere;
		public bool showLogo = true;
		Vector3 logoInitialPos;
		Vector3 logoInitialRot;
		Vector3 logoInitialScale;
		GameObject scoreTrigger;
		Sequence logoSeq;
		GameObject gameOverBgColor;
		/// <summary>
		/// True from addSettingsNotifications until removeSettingsNotifications; while set, the
		/// background is not faded or hidden.
		/// </summary>
		bool settingsShowing;
		Color backgroundInitialColor;

		void Awake() {
		}

		// Use this for initialization
		void Start () {
				gameOverBgColor = GameObject.FindGameObjectWithTag ("gameoverbackgroundcolor");
				// Captured before the object is hidden, so addBgDark can tween back to this colour
				// after startRemoveBgColor has faded it to clear.
				backgroundInitialColor = gameOverBgColor.GetComponent<Renderer>().material.color;
				gameOverBgColor.SetActive (false);

				scoreTrigger = GameObject.FindGameObjectWithTag ("scoreTrigger");
				logo = GameObject.FindGameObjectWithTag ("logo");
				moveLogoHere = GameObject.FindGameObjectWithTag ("moveLogoHere");
				logoInitialPos = logo.transform.position;
				logoInitialRot = logo.transform.localEulerAngles;
				logoInitialScale = logo.transform.localScale;

				notificationInitialX = notifications [1].transform.position.x;

				settingsMenu = GameObject.FindGameObjectWithTag ("settingsMenu");
				settingsMenuInitialPos = settingsMenu.transform.position;

				videoButton = GameObject.FindGameObjectWithTag ("videoButton");

				objectList = new List<GameObject> ();
				GameObject obj = GameObject.FindGameObjectWithTag ("coinParticles");
				coinParticles = obj.GetComponent<ParticleSystem> ();

				addLogoSeq();

		}

		public void addSettingsNotifications()
		{
			settingsShowing=true;
			// Children are set to local x 0 so they line up on the menu's own x.
			for(int i=0;i<settingsMenu.transform.childCount;i++)
			{
				Transform t = settingsMenu.transform.GetChild(i);
				t.localPosition=new Vector3(0,t.localPosition.y,t.localPosition.z);
			}
			Vector3 center = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 65f));
			// The menu is first snapped to the viewport centre's y at depth 65, so the following
			// DOMove only changes x.
			settingsMenu.transform.position=new Vector3(settingsMenu.transform.position.x,center.y,settingsMenu.transform.position.z);
			settingsMenu.transform.DOMove(new Vector3(center.x,center.y,settingsMenu.transform.position.z),0.7f,false);
			// Cancels a pending moveLogo coroutine so it cannot move the logo behind the open
			// menu.
			StopCoroutine ("moveLogo");
			// The "moveLogo" id lets removeSettingsNotifications kill this shift, which leaves the
			// logo where the tween stopped.
			logo.transform.DOMoveX(logo.transform.position.x-10f,0.3f,false).id="moveLogo";
		}

		public void removeSettingsNotifications()
		{
			// Kills any slide-out still running from removeNotifications so it does not fight the
			// new tweens.
			DOTween.Kill ("moveNotifications", false);
			settingsShowing=false;
			Vector3 moveTo=new Vector3(settingsMenuInitialPos.x,settingsMenu.transform.position.y,settingsMenu.transform.position.z);
			settingsMenu.transform.DOMove(moveTo,0.7f,false);
			StopCoroutine ("moveLogo");
			DOTween.Kill ("moveLogo", false);
		}

		public void addBgDark()
		{	
			gameOverBgColor.SetActive (true);
			Renderer renderer = gameOverBgColor.GetComponent<Renderer> ();
			renderer.material.DOColor(backgroundInitialColor,2f).id="changecolor";
		}

		public void addGameOverNotification_old()
		{
			logoSeq.Restart (true);

		}

		public void addGameOverNotification()
		{
			DOTween.Kill ("moveNotifications", false);
			if (!notificationsAdded) { //if the notifications are not already added 
				objectList.Clear();
				if(HZIncentivizedAd.IsAvailable() == true){
					objectList.Add(notifications[2]);
				}
				int balance = StoreInventory.GetItemBalance("currency_coins");
				// The coin panel needs at least 100 coins and at least one locked character.
				if (balance >= 100 && ScoreManager.unlockedCharCount < ScoreManager.charCount) {
					objectList.Add(notifications[1]);
				}
				if(PlayerPrefs.HasKey("timeStamp"))
				{
					// DateTime.Parse throws FormatException if the stored string cannot be parsed.
					// Panel 0 is added once the current time has reached the stored time, or when
					// no time is stored.
					System.DateTime currDate =System.DateTime.Parse(PlayerPrefs.GetString("timeStamp"));
					if(System.DateTime.Compare(System.DateTime.Now,currDate)>=0)
					{	
						objectList.Add(notifications[0]);
					}

				}
				else{
					objectList.Add(notifications[0]);
				}
				if(ScoreManager.isEveryPlayEnabled == 1 && Everyplay.IsRecordingSupported()){
					objectList.Add(notifications[3]);
				}

				int j = 0;
				int totalObjects = objectList.Count;
				int centerIndex = totalObjects / 2;
				foreach(GameObject obj in objectList){
					int k = 0;

						// With four panels centerIndex is 2, so the target y values relative to
						// this object are +2, +0.2, -1.6 and -3.4. Each panel starts 40 − 10j
						// units above its target. k is 0, so the target equals newDistance.
						float newDistance = transform.position.y - 1.8f*j + (centerIndex)*1f;
						obj.transform.position = new Vector3(transform.position.x,newDistance+40f-10f*j,obj.transform.position.z);
						Vector3 finalPos = new Vector3(transform.position.x,newDistance-=k,settingsMenu.transform.position.z);
						obj.transform.DOMove(finalPos,0.7f,false);

					AudioSource popSound =  obj.GetComponent<AudioSource>();
					if(j > 0){

						// Pop sounds are staggered by 0.1 s per panel.
						popSound.PlayDelayed(0.1f*j);
					}
					else{
						popSound.Play();
					}
						j++;
					Transform objTransform = obj.transform;
					foreach(Transform child in objTransform){
						if(child.tag == "notificationButtons"){
							Sequence scaleSeq = DOTween.Sequence();
							GameObject childObj = child.gameObject;
							scaleSeq.Append(childObj.transform.DOPunchScale(new Vector3(0,0.2f,0.06f),0.4f,0,1f));
							// j has already been incremented here. With four panels the first
							// waits 3/7 + 0.3 ≈ 0.73 s and the last waits 0.3 s.
							scaleSeq.PrependInterval(((totalObjects-j)/7f) + 0.3f);
							scaleSeq.Play();

							if(child.name == "videonotificationbutton"){
								videoButton = child.gameObject;
								Renderer childRenderer = child.gameObject.GetComponent<Renderer> ();
								Material childMaterial = childRenderer.material;
								Sequence flashSeq = DOTween.Sequence();
								flashSeq.id="flashNotifiationSeq";
								Color32 c = new Color32(73,73,73,255);
								flashSeq.Append(childMaterial.DOColor(c,1f));
								flashSeq.Append(childMaterial.DOColor(Color.black,1f));
								// -1 loops the grey-to-black flash without end.
								flashSeq.SetLoops(-1);
								flashSeq.Play();
							}
						}
					}
			}
				
			}
		}

		void addLogoSeq()
		{
			// Builds the logo sequence: it instantly scales the logo to 0.5 and jumps it 10 units
			// right of centre at y 9. It then eases into the centre while growing to 0.9, holds
			// for 0.5 s, and eases out 10 units left while shrinking back. The sequence is not
			// auto-killed and starts paused, so Restart can replay it.
			logoSeq = DOTween.Sequence ();
			Vector3 logoFinalScale = new Vector3 (0.5f, 0.5f, 0.5f);
			Vector3 center = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 60f));
			Vector3 logoFinalpos = new Vector3 (center.x, 9f, center.z);
			logoSeq.Append (logo.transform.DOScale (logoFinalScale, 0f));
			logoSeq.Append (logo.transform.DOMove (new Vector3 (logoFinalpos.x+10f, logoFinalpos.y, logoFinalpos.z), 0.00001f, false));
			logoSeq.Append (logo.transform.DOMove (logoFinalpos, 0.7f, false).SetEase(Ease.OutExpo));
			logoSeq.Join (logo.transform.DOScale (new Vector3 (0.9f, 0.9f, 0.9f), 0.7f));
			logoSeq.AppendInterval (0.5f);
			logoSeq.Append (logo.transform.DOMove (new Vector3 (logoFinalpos.x-10f, logoFinalpos.y, logoFinalpos.z), 0.7f, false).SetEase(Ease.InExpo));
			logoSeq.Join (logo.transform.DOScale (logoFinalScale, 0.7f));
			logoSeq.SetAutoKill (false);
			logoSeq.Pause ();
		}

		void removeBgColor()
		{
			if (!settingsShowing) {
				gameOverBgColor.SetActive (false);
			}
		}

		public void startRemoveBgColor()
		{
			if (!settingsShowing) {
				DOTween.Kill ("changecolor", false);
				DOTween.Kill ("changeflt");
				Renderer renderer = gameOverBgColor.GetComponent<Renderer> ();
				// Fades the material to clear, then hides the object in the callback, which checks
				// settingsShowing again in case settings opened during the fade.
				renderer.material.DOColor (Color.clear, 0.5f).OnComplete (() => {
					removeBgColor ();
				});
			}
		}

		public void removeNotifications()
		{
			for(int i=0;i<notifications.Length;i++)
			{
				// Panels leave with a 0.02 s stagger per index.
				notifications [i].transform.DOMoveX (notificationInitialX, 2f, false).SetDelay (0.02f * i).id="moveNotifications";
			}
			// On the first round the logo moves through the delayed coroutine. Otherwise the
			// sequence replays unless showLogo was cleared, and the flag is reset so clearing it
			// skips only one replay.
			if (ScoreManager.isFirstRound) {
				StartCoroutine ("moveLogo");		
			} 
			else if(showLogo) {
				logoSeq.Restart (true);
			}
			showLogo = true;
			notificationsAdded = false;
		}

		IEnumerator moveLogo()
		{
			// Started by name so StopCoroutine("moveLogo") can cancel it during this wait.
			yield return new WaitForSeconds (3);
			Vector3 center = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, 70f));
			Vector3 scale = new Vector3 (1f, 1f, 1f);
			logo.transform.DOMove (new Vector3 (center.x - 20f, center.y, center.z), 0.3f, false);
			logo.transform.DOScale (scale, 0.3f);
		}

		public void resetLogo()
		{
			// Restores the position and scale saved in Start; rotation is not restored.
			logo.transform.DOMove (logoInitialPos, 0.3f, false);
			logo.transform.DOScale (logoInitialScale, 0.3f);
		}
	}
}
