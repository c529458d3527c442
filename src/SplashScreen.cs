/*
 * Shows the splash screen, then loads the next scene. Awake stores the instance in me and shifts
 * the camera to x 62.3; loadLevel waits 4.5 seconds, tweens the camera back over 1 second, waits
 * 1.1 seconds so the tween ends, then hides the splash object and loads scene index 1.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening; 

using System.Collections.Generic;


public class SplashScreen : MonoBehaviour {
	
	public string loadLevelName;
	private bool isLoading; 
	private bool levelLoaded;

	private GameObject MainCamera;
	private Vector3 mainCameraInitialPos;

	// static member to make this accessible
	public static SplashScreen me;
	private bool animPlaying = true;

	void Awake () {
		me = this;
		MainCamera = GameObject.FindGameObjectWithTag("SplashCam"); 
		mainCameraInitialPos = MainCamera.transform.position;
		MainCamera.transform.position = new Vector3 (62.3f, mainCameraInitialPos.y, mainCameraInitialPos.z);
	}

	void Start () {

		StartCoroutine ("loadLevel");

	}

	void Update() {
		
	}

	IEnumerator loadLevel(){
		yield return new WaitForSeconds (4.5f);
		MainCamera.transform.DOMoveX (mainCameraInitialPos.x, 1f).SetEase (Ease.InOutExpo);
		yield return new WaitForSeconds (1.1f);
		Hide ();

		Application.LoadLevel (1);
	}

	public void Hide() {
		if (me != null) {
			me.gameObject.SetActive(false);
		}
	}

}
