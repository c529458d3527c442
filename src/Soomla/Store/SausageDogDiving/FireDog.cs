/*
 * Drives one dog character in a Unity scene. It launches the dog with forces, lets a held touch or
 * Jump press tip it and push it down, bounces it along a track in racing mode, and reacts to hits
 * on pipes, the floor and a score trigger. reset() starts each run: SetMesh saves each mesh's
 * vertices into initialVerts, widens the mesh by a random amount, then rebuilds the shadow copies
 * and starts the frame-flip animation. resetMesh later puts those saved vertices back. Flags such
 * as dogHit, scored, allowTouch and addedForce are shared between the collision handlers, the
 * coroutines and FixedUpdate. Every method here that sets Physics.gravity changes it for the whole
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening; 
using System;
using UnityEngine;
 


namespace Soomla.Store.SausageDogDiving
{
    public class FireDog : MonoBehaviour
    {
        public Material shadowMat;
        public bool isRight = false;
        public float speed = 6f;            // The speed that the player will move at.
        private float holdTime = 0.5f; 
        /// <summary>
        /// Amount by which hitDog narrows the root's x scale; setTransform adds it back 0.1 s
        /// later.
        /// </summary>
        private float reduceScale = 0.4f;
        private float force = 0;

        public bool addedForce = false;

        public bool isracing = false;
        public bool dogHit = false;
        public bool allowTouch = false;
        bool allowLeaveScreen = false;
        /// <summary>
        /// Set by a Track collision and used by the next FixedUpdate to apply exactly one bounce,
        /// which clears it again.
        /// </summary>
        private bool trackhit = true;
        public bool hooverdog = true;

        Mesh mesh;
        GameObject menu;
        MenuScript menuscript;

        private bool scored = false;

        public bool iswinner = false;
        
        private GameObject shadow;
        private projectorscript shadowScript;
        private Vector3 shadowInitialScale;

        bool touchstarted = true;

        public float startTouchTime;

        /// <summary>
        /// One saved vertex array per MeshFilter under the first child, filled by SetMesh; the
        /// array has five slots, so at most five MeshFilters fit.
        /// </summary>
        private Vector3[][] initialVerts;

       private int bouncenum = 0;
       private float dogsum = 0;
       /// <summary>
       /// Per-bounce weights that setUpRace fills and FixedUpdate reads by bouncenum; only indices
       /// 0 to 19 exist.
       /// </summary>
       private float[] randoms;

        bool tutorialActive = true;
        Vector3 movement;
        Rigidbody playerRigidBody;               // Reference to the player's rigidbody.


        public float lastrand;
        AudioSource smackSound;
        AudioSource whiteNoise;
        AudioSource swishSound;
        AudioHighPassFilter filter;
        AudioSource trackThud;
        public AudioClip[] swishes;

        bool noiseOff = true;
        bool canSwish = true;

        MeshRenderer[] frames;
        MeshRenderer[] shadowframes;


        public Vector3[] initialVertices;

        public float rand; 



        void Awake()
        {
            initialVerts = new Vector3[5][];
            shadow = GameObject.FindGameObjectWithTag("shadow");
            // Needs an object tagged "shadow" and one tagged "Track" whose parent holds an
            // AudioSource, or Awake throws.
            shadowInitialScale = shadow.transform.lossyScale;
            shadowScript = shadow.GetComponent<projectorscript>();
            trackThud = GameObject.FindGameObjectWithTag("Track").transform.parent.gameObject.GetComponent<AudioSource>();
            randoms = new float[20];
        }
        // This is called after Awake.
        void Start()
        {
            TrailRenderer trail = GetComponent<TrailRenderer>();
            startTouchTime = 0;

            // Racing dogs start with addedForce set, so FixedUpdate does not apply the launch
            // forces to them.
            if (isracing)
            {
                addedForce = true;
                trail.enabled = false;
            }
            else
            {
                trail.enabled = true;
                trackhit = false;
            }

            menu = GameObject.FindGameObjectWithTag("Menu");
            menuscript = menu.GetComponent<MenuScript>();

            playerRigidBody = GetComponent<Rigidbody>();

            Collider c = GetComponent<Collider>();
            c.material.dynamicFriction = 0;
            c.material.staticFriction = 0;
            c.material.bounciness = 0;
            // Physics.gravity is global, so this -3 applies to every rigidbody until another
            // method here changes it.
            Physics.gravity = new Vector3(0, -3, 0);

            AudioSource[] soundEffects = GetComponentsInChildren<AudioSource>();
            // Relies on at least three child AudioSources, in the order white noise, smack, swish.
            swishSound = soundEffects[2];
            smackSound = soundEffects[1];
            whiteNoise = soundEffects[0];
            filter = GetComponentInChildren<AudioHighPassFilter>();
            filter.cutoffFrequency = 5000;
            DOTween.Init();
            
        }
        /// <summary>
        /// Drops the dog out of play once it leaves the allowed x band. It zeroes motion, tweens
        /// the dog onto its side and sets gravity to -600. It does nothing after a hit or a score,
        /// or before touches are allowed.
        /// </summary>
        void outsideScreen(){
            if (allowTouch && !dogHit && !scored)
            {
                playerRigidBody.velocity = new Vector3(0, 0, 0);
                playerRigidBody.angularVelocity = new Vector3(0, 0, 0);
                playerRigidBody.useGravity = true;
                if (isRight)
                {
                    var tween = playerRigidBody.transform.DORotate(new Vector3(0f, 180f, 270f), 0.3f);
                    // The id lets reset() kill this tween by name.
                    tween.id = "invisrotate";
                }
                else
                {
                    var tween = playerRigidBody.transform.DORotate(new Vector3(0f, 0f, 270f), 0.3f);
                    tween.id = "invisrotate";
                }
                Physics.gravity = new Vector3(0, -600, 0);
            }
        }

       /// <summary>
       /// Restores the vertices SetMesh saved, in the same MeshFilter order. It must run after
       /// SetMesh has filled initialVerts. It then fits the collider's x size and its center to the
       /// restored bounds.
       /// </summary>
       public void resetMesh(){
        GameObject dog = transform.GetChild(0).gameObject;
        dog.transform.localScale = new Vector3(1, 1, 1);

        MeshFilter[] m = dog.GetComponentsInChildren<MeshFilter>();
		int num = 0;
		foreach (MeshFilter meshFilter in m){
			mesh = meshFilter.mesh;
            Vector3[] vertices = initialVerts[num];
            meshFilter.mesh.vertices = vertices;
			meshFilter.mesh.RecalculateBounds();
			BoxCollider c = GetComponent<BoxCollider>();
            c.size = new Vector3(mesh.bounds.size.x, c.size.y, c.size.y);
            c.center = mesh.bounds.center;
            num++;
        }      
	}

    /// <summary>
    /// Rebuilds the shadow from scratch: old copies are destroyed, and every child of the dog is
    /// cloned under the shadow with shadowMat. The clones start hidden so the frame animation can
    /// choose which one shows.
    /// </summary>
    void setShadow(){
        shadow.SetActive(true);
        GameObject dog = transform.GetChild(0).gameObject;
        int numChild = shadow.transform.childCount;
        for (int i = numChild - 1; i >= 0; i--) {
            Destroy (shadow.transform.GetChild (i).gameObject);
        }
        for(int i = 0; i < dog.transform.childCount; i++){
            GameObject obj = dog.transform.GetChild(i).gameObject;
            GameObject copy = Instantiate(obj);
            copy.transform.parent = shadow.transform;

            copy.transform.localPosition = Vector3.zero;
            copy.transform.localScale = new Vector3(1, 1, 1);
            copy.transform.localEulerAngles = Vector3.zero;

            copy.transform.parent = shadow.transform;

            copy.GetComponent<Renderer>().material = shadowMat;
            copy.GetComponent<Renderer>().enabled = false;
        }



    }
    void SetMesh(){
        GameObject dog = transform.GetChild(0).gameObject;
         dog.transform.localScale = new Vector3(1, 1, 1);
        canSwish = true;
        // One random widening amount between 0 and 1 for this run, shared by every mesh and by the
        // collider.
        rand = UnityEngine.Random.Range(0.0f, 1.0f);

        int num = 0;
        MeshFilter[] m = dog.GetComponentsInChildren<MeshFilter>();
        foreach (MeshFilter meshFilter in m){
            mesh = meshFilter.mesh;
            Vector3[] vertices = meshFilter.mesh.vertices;
            // mesh.vertices returns a copy, so this keeps the unwidened vertices while the local
            // array is edited below.
            initialVerts[num] = meshFilter.mesh.vertices; //init
            for (int i = 0; i < vertices.Length; i++)
            {
                // Vertices with positive x move out by rand and then every vertex moves back by
                // rand/2. The mesh therefore widens by rand about its center: with rand 0.4, x=1
                // becomes 1.2 and x=-1 becomes -1.2.
                if (vertices[i].x > - 0f){
                            vertices[i].Set(vertices[i].x + (rand), vertices[i].y, vertices[i].z);

                        }
                        vertices[i].Set(vertices[i].x - rand/2, vertices[i].y, vertices[i].z);

            }
             meshFilter.mesh.vertices = vertices;
            meshFilter.mesh.RecalculateBounds();

              
            BoxCollider c = GetComponent<BoxCollider>();
            // The collider width follows the same rand, on top of a base width of 1.9.
            c.size = new Vector3(1.9f +rand, c.size.y, c.size.z);
            c.center = mesh.bounds.center;
            num++;
        }

        // The shadow is rebuilt a frame later, and the animation starts 0.8 s later, after the new
        // shadow copies exist.
        StartCoroutine("setShad");
        StartCoroutine("startAn");
        
        
       
    }

    IEnumerator setShad() {
        yield return 0;
        setShadow();

    }
      IEnumerator startAn() {
        yield return new WaitForSeconds(0.8f);
       
       menuscript.startRec();
       startDogAnim();

    }

    public void startDogAnim() {
        // The intro sound plays only before the first point and while the game is still running.
        if (!ScoreManager.gameOver && ScoreManager.score<1)  {
            GameObject dogObject = transform.GetChild(0).gameObject;
            AudioSource[] s = dogObject.GetComponents<AudioSource>();
            if (s[0] != null){
                s[0].PlayDelayed(0.2f);
            }
        }

        Transform dog = transform.GetChild (0);
        frames = null;
        frames=dog.gameObject.GetComponentsInChildren<MeshRenderer>();
        shadowframes = null;
        //set shadowframes
        shadowframes = shadow.GetComponentsInChildren<MeshRenderer>();
        
            for (int i = 0; i < frames.Length; i++) {
            if(frames[i]!=null){
                frames[i].enabled = false;
            }

            // Indexes shadowframes with the frames index, so it expects the shadow to have at
            // least as many renderers as the dog.
            if(shadowframes[i] != null){
                shadowframes[i].GetComponent<Renderer>().enabled = true;
                shadowframes[i].enabled = false;
            }
            
            }
            if (frames!=null)
            if (frames.Length>=2)
            if(frames[0]!=null){
                frames[0].enabled = true;
            }
            if (shadowframes!=null)
            if (shadowframes.Length>=2)
            if(shadowframes[0]!=null){
                shadowframes[0].enabled = true;
            }
        // Stopping both by name first keeps only one frame loop running; racing dogs flip feet
        // frames and the others flip tail frames.
        StopCoroutine("playTailAnim");
        StopCoroutine("playFeetAnim");
        if (isracing) {
             StartCoroutine ("playFeetAnim");
        } else {
                StartCoroutine ("playTailAnim");
        }
    }
        /// <summary>
        /// Loops until stopped, swapping frames 0 and 1 on the dog and its shadow every 0.15 s,
        /// which gives a 0.3 s cycle.
        /// </summary>
        IEnumerator playTailAnim() {
                StopCoroutine("playFeetAnim");
                foreach(MeshRenderer f in frames){
                    f.enabled = false;
                    }

                    foreach(MeshRenderer f in shadowframes){
                    f.enabled = false;
                    }
                while(true) {

                            float waittime = 0.15f;
                            if (frames!=null)
                            if (frames.Length>=2) {
                            if (frames[0]!=null)
                                frames[0].enabled = false;
                            if (frames[1]!=null)
                                frames[1].enabled = true;
                            }
                            if (shadowframes!=null)
                                if (frames.Length>=2) {
                            if (shadowframes[0]!=null)
                                shadowframes[0].enabled = false;
                            if (shadowframes[1]!=null)
                                shadowframes[1].enabled = true;
                            }
                             yield return new WaitForSeconds(waittime);
                            if (frames!=null)
                            if (frames.Length>=2) {
                            if (frames[1]!=null)
                                frames[1].enabled = false;
                            if (frames[0]!=null)
                             frames[0].enabled = true;
                            }
                            if (shadowframes!=null)
                                if (frames.Length>=2) {
                            if (shadowframes[1]!=null)
                                shadowframes[1].enabled = false;
                            if (shadowframes[0]!=null)
                             shadowframes[0].enabled = true;
                         
                            }
                            yield return new WaitForSeconds(waittime);

                            }
    }


    /// <summary>
    /// Same loop as playTailAnim, but it alternates frame 0 with frame 2.
    /// </summary>
    IEnumerator playFeetAnim() {
        StopCoroutine("playTailAnim");
            foreach(MeshRenderer f in frames){
            f.enabled = false;
            }

            foreach(MeshRenderer f in shadowframes){
            f.enabled = false;
            }
        while(true) {
            float waittime = 0.15f;
             if (frames!=null)
            if (frames.Length>=2) {
            if (frames[0]!=null)
                frames[0].enabled = false;
            if (frames[2]!=null)
                frames[2].enabled = true;
            }
            if (shadowframes!=null)
                if (shadowframes.Length>=2) {
            if (shadowframes[0]!=null)
                shadowframes[0].enabled = false;
            if (shadowframes[2]!=null)
                shadowframes[2].enabled = true;
            }

            yield return new WaitForSeconds(waittime);
             if (frames!=null)
                if (frames.Length>=2) {
            if (frames[2]!=null)
                frames[2].enabled = false;
            if (frames[0]!=null)
                frames[0].enabled = true;
            }
            if (shadowframes!=null)
                if (shadowframes.Length>=2) {
            if (shadowframes[2]!=null)
                shadowframes[2].enabled = false;
            if (shadowframes[0]!=null)
                shadowframes[0].enabled = true;
            }
            yield return new WaitForSeconds(waittime);

        }

    }


    /// <summary>
    /// Starts a fresh run. It clears the per-run flags, re-widens the mesh and faces the dog by
    /// isRight, or leaves racing dogs as they are. It restores gravity to -3 and re-enables
    /// physics. Because addedForce becomes false, the next FixedUpdate launches the dog again.
    /// </summary>
    public void reset()
    {
        DOTween.Kill("invisrotate", false);
        StopCoroutine("gameOverTimer");
	    dogHit = false;
		addedForce = false;
	    allowTouch = false;
	    allowLeaveScreen = false;
		scored = false;
		touchstarted = false;
		noiseOff = true;
		startTouchTime = 0;
        Debug.Log("before reset mesh");
		SetMesh();
        Debug.Log("after reset mesh");
        Transform dog = transform.GetChild(0);
		if (isRight && !isracing){
			// Right-facing dogs mirror the mesh in z and turn the root 180 degrees, keeping the
			// same 14 degree tilt.
			dog.transform.localScale = new Vector3(1, 1, -1);
			transform.localEulerAngles = new Vector3(0, 180, 14);
		} else if (!isracing){
			dog.transform.localScale = new Vector3(1, 1, 1);
			transform.localEulerAngles = new Vector3(0, 0, 14);
		}
        Physics.gravity = new Vector3(0, -3, 0);
        
        Rigidbody r = GetComponent<Rigidbody>();
        Collider c = GetComponent<Collider>();

        c.enabled = true;

        r.angularVelocity = Vector3.zero;
        r.velocity = Vector3.zero;

        r.detectCollisions = true;
        r.isKinematic = false;
        
        Debug.Log("before reset frames");
            frames=dog.gameObject.GetComponentsInChildren<MeshRenderer>();
         for (int i = 0; i < frames.Length; i++) {
            if(frames[i]!=null){
                frames[i].enabled = false;
            }
            }

        if (frames!=null)
            if (frames.Length>=2) 
                if(frames[0]!=null){
                    frames[0].enabled = true;
            }
            Debug.Log("after reset frames");


		// The trail comes back 1.5 s later.
		StartCoroutine ("resetTrail");

    }

        public void resetVerts(){
        }
        IEnumerator resetTrail(){
		 yield return new WaitForSeconds(1.5f);
		 TrailRenderer trail = GetComponent<TrailRenderer>();
		 trail.enabled = true; 
         Debug.Log("after reset trail");
	}


        /// <summary>
        /// Each foot object bobs to local y -0.5 and then +0.5, taking 0.2 s per leg, and loops
        /// without end; x and z are taken once, when the sequence is built.
        /// </summary>
        void startFeetAnim(){
            GameObject front_feet = GameObject.Find("front_feet");

            Sequence frontfeet = DOTween.Sequence();
              frontfeet.Append(front_feet.transform.DOLocalMove (new Vector3( front_feet.transform.localPosition.x, -0.5f,  front_feet.transform.localPosition.z),0.2f, false));
                frontfeet.Append(front_feet.transform.DOLocalMove (new Vector3( front_feet.transform.localPosition.x, 0.5f,  front_feet.transform.localPosition.z),0.2f, false));
                    frontfeet.SetLoops(-1);
                DOTween.Play (frontfeet);

                GameObject back_feet = GameObject.Find("back_feet");

                Sequence backfeet = DOTween.Sequence();
                 backfeet.Append(back_feet.transform.DOLocalMove (new Vector3( back_feet.transform.localPosition.x, -0.5f,  back_feet.transform.localPosition.z),0.2f, false));
                 backfeet.Append(back_feet.transform.DOLocalMove (new Vector3( back_feet.transform.localPosition.x, 0.5f,  back_feet.transform.localPosition.z),0.2f, false));
                     backfeet.SetLoops(-1);
                    DOTween.Play (backfeet);
        }

        void startTailAnim(){


                 // GameObject.Find returns the first active object with that name in the scene,
                 // which is not necessarily one under this dog.
                 GameObject tail = GameObject.Find ("tail"); 
                var sequence = DOTween.Sequence();
                sequence.Append(tail.transform.DOLocalRotate(new Vector3(0, 45, 0), 0.2f, RotateMode.Fast));
                sequence.Append(tail.transform.DOLocalRotate(new Vector3(0, -45, 0), 0.2f, RotateMode.Fast));

                sequence.SetLoops(-1);

                DOTween.Play(sequence);


        }


        /// <summary>
        /// After 0.5 s it turns swishes off; only SetMesh turns them back on, so each run gets one
        /// short swish window.
        /// </summary>
        IEnumerator stopSwish(){
            yield return new WaitForSeconds(0.5f); 
            canSwish = false;
        }

        /// <summary>
        /// Started on pipe contact and stopped by floor contact. If the dog is still marked hit
        /// after 4 s, the mesh is restored and the Floor object is told to start game over.
        /// </summary>
        IEnumerator gameOverTimer() {
            yield return new WaitForSeconds(4);
            if (dogHit){
                resetMesh();
                GameObject floor = GameObject.FindGameObjectWithTag("Floor");
                floor.SendMessage("startGameOver");
            }
        }




    /// <summary>
    /// Runs once per run, because dogHit is set at once. The impulses spin and push the dog
    /// sideways, with their direction chosen by the sign of the rotation quaternion's z component.
    /// The root is briefly squashed by reduceScale, and pipe hits add an upward impulse of 6 that
    /// floor hits do not.
    /// </summary>
    IEnumerator hitDog(String tag)
    {

        if (!dogHit)
        {
            dogHit = true;
            smackSound.Play();
            // Waits one frame before the character sound and the physics changes.
            yield return 0;
            GameObject dog = transform.GetChild(0).gameObject;
            AudioSource[] charSounds = dog.GetComponents<AudioSource>();
            charSounds[1].PlayDelayed(0.2f);
            DOTween.Kill("rotatedog", false);
            Physics.gravity = new Vector3(0, -30, 0);
            playerRigidBody.velocity = new Vector3(0, 0, 0);
            playerRigidBody.angularVelocity = new Vector3(0, 0, 0);
            if (playerRigidBody.rotation.z > 0)
            {
                playerRigidBody.AddTorque(0, 0, -100);
                playerRigidBody.AddTorque(Vector3.right * 100);
                playerRigidBody.AddForce(Vector3.right * 1, ForceMode.Impulse);
            }
            else
            {
                playerRigidBody.AddTorque(0, 0, 100);
                playerRigidBody.AddTorque(Vector3.right * 100);
                playerRigidBody.AddForce(-Vector3.right * 1, ForceMode.Impulse);
            }
               StartCoroutine("playFeetAnim");
               StartCoroutine("setTransform");
               playerRigidBody.useGravity = true;
               transform.localScale -= new Vector3(reduceScale, 0, 0);

               if (tag != "Floor")
               {
                   playerRigidBody.AddForce(Vector3.up * 6, ForceMode.Impulse);
               }
        }
	}


	/// <summary>
	/// Every contact removes the tutorial and silences the wind noise. A score trigger ends the run
	/// as scored; it sets dogHit so hitDog cannot start afterwards.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		Collider c = collision.collider;
        menuscript.removeTutorial();
		if(c.gameObject.tag == "Track"){
			trackhit = true;
		}
        if (c.gameObject.tag == "Floor")
        {
            StopCoroutine("gameOverTimer");

        } else if (c.gameObject.tag == "pipe") {
            // Each pipe contact starts another timer; one floor contact stops all of them by name.
            StartCoroutine("gameOverTimer");
        }

        noiseOff = true;
        if (c.gameObject.tag == "scoreTrigger")
        {
            StopCoroutine("hitDog");
            // Sends the dog straight down at 80 units per second once it scores.
            playerRigidBody.velocity = new Vector3(0, -80, 0);
            playerRigidBody.angularVelocity = new Vector3(0, 0, 0);
            dogHit = true;
            resetMesh();
            TrailRenderer trail = GetComponent<TrailRenderer>();
            trail.enabled = false; 
            scored = true;


        }
        else
            if (c.gameObject.tag == "pipe" || c.gameObject.tag=="Floor")
            {

                if (!dogHit)
                {
                    // No hit reaction happens once ScoreManager reports a score.
                    if (!ScoreManager.scored)
                    {
                        StartCoroutine("hitDog",c.gameObject.tag);
                    }
                }
			}
	}

    	IEnumerator setTransform()
		{
			yield return new WaitForSeconds(0.1f);
            transform.localScale += new Vector3(reduceScale, 0, 0);
		}



        /// <summary>
        /// Fills the bounce weights. A losing dog gets 11 random values between 0 and 2 in slots 0
        /// to 10, while slots 11 and up keep what they held. A winner gets a fixed 18-value
        /// pattern. Both divide by 26.
        /// </summary>
        public void setUpRace()
        {
            dogsum = 0;
            bouncenum = 0;
            if (!iswinner)
            {
                for (int i = 0; i < 11; i++)
                {
                    float rand = UnityEngine.Random.Range(0.0f, 2.0f);
                    randoms.SetValue(rand, i);
                    dogsum = 26;

                }

            }
            else
            {
                randoms.SetValue(3f, 0);
                randoms.SetValue(1f, 1);
                randoms.SetValue(3f, 2);
                randoms.SetValue(2f, 3);
                randoms.SetValue(2f, 4);
                randoms.SetValue(1f, 5);
                randoms.SetValue(3f, 6);
                randoms.SetValue(2f, 7);
                randoms.SetValue(3f, 8);
                randoms.SetValue(2f, 9);
                randoms.SetValue(1f, 10);
                randoms.SetValue(3f, 11);
                randoms.SetValue(3f, 12);
                randoms.SetValue(3f, 13);
                randoms.SetValue(3f, 14);
                randoms.SetValue(3f, 15);
                randoms.SetValue(3f, 16);
                randoms.SetValue(3f, 17);
                dogsum = 26;

            }
        }

		void FixedUpdate ()
		{
			if(allowLeaveScreen){
				if(transform.position.x < -85 || transform.position.x > -71.5){
                    outsideScreen();
		        }
			}

            if (!noiseOff && !ScoreManager.scored)
            {
                float velocityMagnitude = playerRigidBody.velocity.magnitude;
                // At a speed of 10 units per second the volume is 0.2 and the high-pass cutoff
                // 6000 Hz; otherwise the noise fades by 0.05 each physics step.
                whiteNoise.volume = velocityMagnitude / 50;
                filter.cutoffFrequency = velocityMagnitude * 600;
            }
            else
            {
                whiteNoise.volume = whiteNoise.volume - 0.05f;
            }



            float m = playerRigidBody.angularVelocity.magnitude;
            // Needs an angular speed of at least 5 rad/s. Random.Range with ints never returns
            // swishes.Length, so the index stays in bounds.
            if (canSwish) {
                if (m >= 5)
                {
                    if (!swishSound.isPlaying)
                    {

                        int swishIndex = UnityEngine.Random.Range(0, swishes.Length);
                        swishSound.clip = swishes[swishIndex];
                        swishSound.Play();
                        StartCoroutine("stopSwish");
                    }


                }
            }
			if (trackhit){

                if(!trackThud.isPlaying){
                    trackThud.PlayDelayed(0.5f);
                }

                // The count rises before it is read, so the first bounce uses randoms[1]. Push is
                // weight/26*400: a weight of 2 gives about 30.8, and the winner's slot 1, which is
                // 1, gives about 15.4.
                bouncenum++;
                Debug.Log("bouncenum is " + bouncenum);

                float rand = randoms[bouncenum];
                float percent = rand/dogsum;
                float push = percent*400; 
               
                Physics.gravity = new Vector3(0f, -18f, 0f);
                playerRigidBody.AddForce(0, 75, 0);
                playerRigidBody.AddForce(transform.right * (push));
                trackhit = false;
			}

            
            // Only non-racing dogs that have not been hit are steered. Force grows by holdTime
            // (0.5) each physics step while held, pulling the dog down harder, and resets to zero
            // when released.
            if((Input.touchCount > 0 || Input.GetButton("Jump")) && !ScoreManager.gameOver && addedForce && allowTouch){
				if (!isracing && !dogHit)	{
                    if (startTouchTime == 0){
                    startTouchTime = Time.time;
                    }
					menuscript.removeTutorial();
                    if (!scored) {
					    noiseOff = false;
                    }
					force += holdTime;    
                    float zAngle = transform.localEulerAngles.z;

                    // Tilts only when z is within 100 degrees either side of level. Small steps
                    // are raised to 2 degrees: after 10 steps force is 5 and force/6 is about
                    // 0.83, so the step becomes 2. From step 16, force/6 is at least 1.33 and
                    // grows from there.
                    if (zAngle >= 270 || zAngle <= 100)
                    {
                        float zpos = (force/6);

                        if (zpos < 1.3f)
                        {                           
                            zpos = 2;
                        }
                        if (zAngle > -90)
                        {
						transform.Rotate(0, 0, -zpos);
                        }
                    }


                
					playerRigidBody.AddForce(0, -force*(1.1f), 0);

					
					playerRigidBody.AddForce(-transform.right * 0.4f);
				}
			} else {
				force = 0;
                startTouchTime  = 0;
			}
		 
		if (!addedForce){
			// The launch pushes forward 90 and up 40, schedules the spin for 1 s later and opens
			// touch control.
			playerRigidBody.AddForce(transform.right * 90);
            playerRigidBody.AddForce(transform.up *40);
			StartCoroutine("addTourque");
            
			addedForce = true;
			StartCoroutine ("allowTouches");
		}
	}


		/// <summary>
		/// Spin torque is width squared over 2; a mesh 2 wide gives 2. It uses the last mesh
		/// SetMesh or resetMesh assigned, and its sign follows isRight.
		/// </summary>
		IEnumerator addTourque(){
            yield return new WaitForSeconds(1.0f);
			float size = mesh.bounds.size.x;
			float rotation = size * size / 2;
			if(isRight){
				playerRigidBody.AddTorque(new Vector3(0, 0, rotation));
			} else {
				playerRigidBody.AddTorque(new Vector3(0, 0, -rotation));
			}
		}

		/// <summary>
		/// Touch is allowed 1 s after launch, and leaving the screen another 2 s after that.
		/// </summary>
		IEnumerator allowTouches() {
            yield return new WaitForSeconds(1);
			allowTouch = true;
			yield return new WaitForSeconds(2);
			allowLeaveScreen = true;
		}

    /// <summary>
    /// The input is normalized to a direction, so the step is speed times deltaTime: 6 × 0.02 =
    /// 0.12 units.
    /// </summary>
    void Move (float v, float h, float x)
    {
			movement.Set(v, h, x);
		movement = movement.normalized * speed * Time.deltaTime;
		playerRigidBody.MovePosition(transform.position + movement);
    }



    void Rotate ()
    {
		Vector3 position = transform.position; 
        position.x = 0;
        position.y = 0;
        position.z = 0;
		Quaternion rot = Quaternion.LookRotation(position);
    }
}
}
