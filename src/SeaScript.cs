/*
 * Plays a splash where a collider enters the sea's trigger, placed at that collider's x and z and
 * at the sea's own height.
 */
using UnityEngine;

public class SeaScript : MonoBehaviour
{
    ParticleSystem splashParticles;
    Quaternion rot;

    void Start()
    {
        splashParticles = GetComponentInChildren<ParticleSystem>();
    }

    void OnTriggerEnter(Collider other)
    {
        // A splash that is already playing is left alone rather than restarted or moved.
        if (!splashParticles.isPlaying)
        {
            Vector3 pos = new Vector3(other.transform.position.x, transform.position.y, other.transform.position.z);
            splashParticles.transform.position = pos;
            splashParticles.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

}
