using UnityEngine;

public class scrollscript : MonoBehaviour {

    int _screens;
    int _startingScreen = 1; 


	// Use this for initialization
    void Start()
    {
        // Counts the screens once at start, so children added later are not counted.
        _screens = transform.childCount;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
