/*
 * Replays and then freezes a particle burst each time the object tagged scoreTrigger is above the
 * floor plane, once reset has armed it. reset plays the system at normal speed unless it is the
 * first round, and clears playing 0.5 s later. Update then waits until the trigger is higher than
 * the floor's y minus 0.8 and restarts the system from clear. pause cuts playback to near zero 1.5
 * s after that, holding the particles in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store.SausageDogDiving {
    public class TubeParticleScript : MonoBehaviour {

    	ParticleSystem.Particle[] emittedParticles;
    	public float affectDistance;
    	public GameObject particlePoint;
        public bool isActive = false;
    	
    		
    	ParticleSystem parts;
    	float sqrDist;
    	Transform thisTransform;

            public int particleCount;
            Vector3 coinsPoint;
            /// <summary>
            /// Starts true, so Update does nothing until reset has run and its 0.5 s delay has
            /// passed.
            /// </summary>
            bool playing = true;
            GameObject floor;
            GameObject pipe;


    	void Start() {
    		parts = GetComponent<ParticleSystem>();
    		sqrDist = affectDistance * affectDistance;
            isActive = false; 
            floor = GameObject.FindGameObjectWithTag("MainGame").transform.FindChild("Plane").gameObject;
            pipe = GameObject.FindGameObjectWithTag("scoreTrigger");

                                               
    	}
            void startPlaying()
            {
                isActive = false;
                parts.Stop();
                parts.Clear();
                startParticles();
            }


            void startParticles()
            {
                particleCount = 0;
                parts.playbackSpeed = 1.0F;
                parts.Play();
                StartCoroutine("pause");
            }

            public void reset()
            {
                if (!ScoreManager.isFirstRound)
                {
                    isActive = true;
                    parts.playbackSpeed = 1.0F;
                    parts.Play();
                }
                StartCoroutine("resetBool");
            }

            IEnumerator resetBool(){
                yield return new WaitForSeconds(0.5f);
                playing = false; 
            }

            IEnumerator pause()
            {
                yield return new WaitForSeconds(1.5f);
                parts.playbackSpeed = 0.0000000000000000001F;
            }

        void Update() {
            // Setting playing before the restart makes this fire once per reset, not on every
            // frame the trigger stays above the floor.
            if (pipe.transform.position.y > floor.transform.position.y - 0.8f && playing == false)
            {
                playing = true;
                startPlaying();
            }
    	}

      

    }
}
