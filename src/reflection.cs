using UnityEngine;

public class reflection : MonoBehaviour {
	
	public int x, y, z;

	public float scale;

	private GameObject MainCam;
	private float cameraInitialY;

	// Use this for initialization
	void Start () {
		MainCam = GameObject.FindGameObjectWithTag("MainCamera");
		cameraInitialY = 25f;

	}
	
	// Update is called once per frame
	void Update () 
	{
		float diffY = MainCam.transform.position.y - cameraInitialY;
		// At camera y 25 this gives 0.0075; every 240 units of rise lowers _PosY by 1.
		float scaleForY = 0.0075f - (diffY / 240f);

		Shader.SetGlobalFloat("_PosY", scaleForY);
	
	}
}
