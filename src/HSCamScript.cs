/*
 * Keeps this object's square-aspect camera trailing the object tagged "Dog" each frame, placed
 * from the main camera's view centre and the dog's height, never below a height of 3.
 */
using UnityEngine;

public class HSCamScript : MonoBehaviour {
	
	private GameObject dog;
	private Camera camera;
	private GameObject logo;
	
	// Use this for initialization
	void Start()
	{
		dog = GameObject.FindGameObjectWithTag ("Dog");
		camera = GetComponent<Camera> ();
		logo = GameObject.FindGameObjectWithTag ("logo");
		camera.aspect = 1.0F;
		
	}

	void Update () 
	{
		Vector3 viewPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 105.0f));
		var camPos = new Vector3 (viewPos.x, dog.transform.position.y-10, viewPos.z);
		var logoPos = new Vector3 (dog.transform.position.x, dog.transform.position.y-6, dog.transform.position.z);
		var camCoef = 1.7f;
		
		// A t of 1.7 extrapolates past logoPos; vertically it gives the dog's y minus 3.2, so a
		// dog at y 10 puts the camera at 6.8.
		Vector3 vec = Vector3.LerpUnclamped(camPos, logoPos, camCoef);
		if (vec.y > 3) {
			camera.transform.position = vec;
			camera.transform.LookAt (new Vector3 (camPos.x,dog.transform.position.y+1, camPos.z));
		} else {
		
			camera.transform.position = new Vector3(vec.x,3.0f,vec.z);
			camera.transform.LookAt (new Vector3 (camPos.x,dog.transform.position.y, camPos.z));
		}
		
		
	}
}
