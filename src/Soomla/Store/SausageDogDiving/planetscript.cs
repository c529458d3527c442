/*
 * When a planet leaves every camera's view, it spawns one copy of itself just above the top of the
 * screen with a random material. newInstantiated limits each object to one copy, and the quit hook
 * sets it so objects hidden during shutdown spawn nothing.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Soomla.Store.SausageDogDiving {
public class planetscript : MonoBehaviour {


    private GameObject scoreTrigger;
    public Material[] planetMat;
	// Use this for initialization
	void Start () {
        scoreTrigger = GameObject.FindGameObjectWithTag("scoreTrigger");
	}

    // Update is called once per frame
    void Update() {
    }

    //Check if the application is quitting.
    bool newInstantiated;
    void OnApplicationQuit() {
        newInstantiated = true;
    }


    void OnBecameInvisible() {
        if (!newInstantiated) {
            float x = UnityEngine.Random.Range(5f, 30f);
            // Viewport y 1.1 is 10% above the top edge. Only its y is used; the copy keeps this
            // planet's x and z.
            Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(0, 1.1f, transform.position.z));
            GameObject newObj = Instantiate(gameObject, new Vector3(transform.position.x, topRight.y, transform.position.z), transform.rotation) as GameObject;

            newObj.tag = "newPlanet";
            Renderer rend = newObj.GetComponent<Renderer>();
            // planetMat must not be empty. Range with int bounds excludes the upper bound, so the
            // index stays within the array.
            int random = UnityEngine.Random.Range(0, planetMat.Length);
            rend.material = planetMat[random];

            newInstantiated = true;
        }
    }
}
}
