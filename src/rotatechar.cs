/*
 * Builds a tween that turns this object 180 degrees on local x each second and loops forever. It
 * is created paused, so it does nothing until it is played, for example by its "rotatecharacter"
 * id.
 */
using UnityEngine;
using DG.Tweening;

public class rotatechar : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    Tween rotChar = transform.DOBlendableLocalRotateBy(
                new Vector3(180, 0, 0), 
                1f, 
                RotateMode.LocalAxisAdd
                ).SetEase(Ease.Linear);
        rotChar.id= "rotatecharacter";
        rotChar.SetLoops(-1);

        rotChar.Pause();

	}

}
