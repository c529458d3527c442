/*
 * Runs a looping tutorial animation. The tutorial character flies from the cannon along a curve
 * into the pipe, leaving a particle trail that turns red partway, while a pointer tilts and moves.
 * The character then snaps back to the cannon, and the trail and blob reset before the next pass.
 * The three named children and the tagged pointer and red blob must exist when Start runs.
 */
using UnityEngine;
using DG.Tweening;

public class tutscript : MonoBehaviour {

    private GameObject dog;
    private GameObject tube;
    private GameObject cannon;
    private Vector3 dogInitialPos;
    private ParticleSystem trailParticles;
    private GameObject thumb;
    private GameObject redBlob;

	// Use this for initialization
	void Start () {
        redBlob = GameObject.FindGameObjectWithTag("redBlob");

        thumb = GameObject.FindGameObjectWithTag("pointer");

        dog = transform.FindChild("tutorialchar").gameObject;

        cannon = transform.FindChild("tutorialcannon").gameObject;

        dog.transform.position = cannon.transform.position;

        tube = transform.FindChild("tutorialpipe").gameObject;
        trailParticles = dog.GetComponentInChildren<ParticleSystem>();

        // The middle path point sits 0.3 left of and 1.7 above the pipe, so the Catmull-Rom curve
        // arcs down into it.
        Vector3 moveDownVec = new Vector3(tube.transform.position.x-0.3f, tube.transform.position.y+1.7f, tube.transform.position.z);
        Vector3[] path = new Vector3[] {
            cannon.transform.position,
            moveDownVec,
            tube.transform.position,
        };


        //Animate pointer
        Tween rotatePointerDown = thumb.transform.DORotate(new Vector3(40,0,0), 0.5f);
        Tween rotatePointerUp = thumb.transform.DORotate(new Vector3(0,10,0), 0.5f);
        Tween backPointer = thumb.transform.DOMove(new Vector3(thumb.transform.position.x, thumb.transform.position.y, thumb.transform.position.z-1), 0.5f);
        Tween forwardPointer = thumb.transform.DOMove(new Vector3(thumb.transform.position.x, thumb.transform.position.y, thumb.transform.position.z+1), 0.5f);

        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() => {
            enableParticles();
        });
        // A 3-second linear path; the Color.red argument only colours the path gizmo in the
        // editor.
        seq.Append(
                dog.transform.DOPath(
                    path, 
                    3f, 
                    PathType.CatmullRom, 
                    PathMode.Full3D, 
                    5, 
                    Color.red
                ).SetEase(Ease.Linear)
        );
        // Inserted at 1.3 s from the sequence start, partway through the path.
        seq.InsertCallback(1.3f, () => {
            changeParticleColorRed();
        });

        // Join starts these at the same time as the last appended item, so the pointer moves up
        // and back while the path plays.
        seq.Join(rotatePointerUp);
        seq.Join(backPointer);

        // Starts 0.8 s into the path and ends at 2.8 s, before the 3-second path finishes.
        seq.Join(
                dog.transform.DOLocalRotate(
                    new Vector3(0, 315f, -90f),
                    2f,
                    RotateMode.Fast
                ).SetDelay(0.8f)
        );

        // AppendCallback adds a new position at 3 s, and the pointer tweens joined after it start
        // there.
        seq.AppendCallback(() => {
            disableParticles();
        });

        seq.Join(rotatePointerDown);
        seq.Join(forwardPointer);


        // Zero-duration tweens snap the character back to the cannon and clear its roll.
        seq.Append(
         dog.transform.DOMove(cannon.transform.position, 0f)
        );
        seq.Join(
         dog.transform.DOLocalRotate(
                    new Vector3(0, 315f, 0), 
                    0f,
                    RotateMode.Fast
                )
        );

        seq.AppendCallback(() => {
            changeParticleColorWhite();
        });

        // Loops without end, so changeParticleColorWhite at the end resets the trail colour and
        // blob before each new pass.
        seq.SetLoops(-1);
        seq.Play();
	}

    void enableParticles() {
        trailParticles.Play();
    }

    void disableParticles() {
        trailParticles.Stop();
    }

    void changeParticleColorRed() {
        redBlob.transform.DOScale(1.5f, 1.5f);
        // startColor affects only particles emitted after this call.
        trailParticles.startColor = Color.red;
    }
    void changeParticleColorWhite() {
        redBlob.transform.DOScale(0f, 0.5f);
        trailParticles.startColor = Color.white;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
