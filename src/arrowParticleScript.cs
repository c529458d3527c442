/*
 * Steers a particle effect toward the object tagged scoreTrigger. From one second after
 * startPlaying, each frame reads the live particles and widens the handled range by one. It aims
 * emission horizontally toward the target and turns each handled particle at or past the target's
 * x into a straight downward fall.
 */
using UnityEngine;

public class arrowParticleScript : MonoBehaviour
{
    private ParticleSystem parts;
    private float sqrDist;
    private ParticleSystem.Particle[] emittedParticles;
    public float affectDistance;
    public GameObject particlePoint;
    public bool isActive;
    private Transform thisTransform;
    public int particleCount;
    Vector3 coinsPoint;
    GameObject coin;
    // Use this for initialization
    void Start()
    {
        parts = GetComponent < ParticleSystem > ();
        sqrDist = affectDistance * affectDistance;
        isActive = false;
        coin = GameObject.FindGameObjectWithTag("scoreTrigger");
    }

    void startPlaying()
    {
        isActive = false;
        parts.Stop();
        parts.Play();
        // Redirection starts only after one second, so particles first travel under the system's
        // own settings.
        Invoke("activate", 1.0f);
    }
    void activate()
    {
        isActive = true;
    }
    public void disable()
    {
        particleCount = 0;
        parts.Stop();
        parts.Clear();
        isActive = false;
    }
    // Update is called once per frame
    void Update()
    {
        if(!parts.isPlaying)
        {
            particleCount = 0;
        }
        if (isActive)
        {
            coinsPoint = coin.transform.position;
            // The array is sized to the live count each frame, so GetParticles fills it with every
            // current particle.
            emittedParticles = new ParticleSystem.Particle[parts.particleCount];
            parts.GetParticles(emittedParticles);
            // GetUpperBound(0) is Length minus one, so with 5 particles the counter stops at 4 and
            // the loop below still covers indices 0 to 4.
            if (particleCount < emittedParticles.GetUpperBound(0))
            {
                particleCount++;
            }

            float speed = 4;

            bool lessThan = false;
            if (transform.position.x < coin.transform.position.x)
            {
                lessThan = true;
                // The sign of startSpeed sets the horizontal direction: an emitter left of the
                // target gets +4, otherwise -4.
                parts.startSpeed = speed;
            }
            else
            {
                parts.startSpeed = -speed;
            }
            for (int i = 0; i <= particleCount && i < emittedParticles.Length; i++)
            {
                if (lessThan && emittedParticles[i].position.x >= coinsPoint.x)
                {
                    emittedParticles[i].velocity = new Vector3(0, -speed, 0);
                    emittedParticles[i].rotation = -90;
                }
                else if(!lessThan && emittedParticles[i].position.x <= coinsPoint.x)
                {
                    emittedParticles[i].velocity = new Vector3(0, -speed, 0);
                    emittedParticles[i].rotation = -90; 
                }
            }
            // Edits to the copied array only take effect once written back to the system.
            parts.SetParticles(emittedParticles, emittedParticles.Length);
        }
    }
}
