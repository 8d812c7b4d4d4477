/*
 * Launches a particle object upward at a random tilt and heading, fades it, and destroys it after
 * 2 seconds. The launch force is 20 times a random factor between 0.75 and 1.5, giving 15 to 30.
 * FixedUpdate adds a light downward pull on every physics step.
 */
using UnityEngine;

public class Particle_force : MonoBehaviour
{
    float t=0;
    // Use this for initialization
    void Start()
    {
        transform.eulerAngles = new Vector3(Random.Range(-40f, -60f), Random.Range(-180f, 180f), 0);
        GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 20 * Random.Range(0.75f,1.5f));
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        if (t>1)
        {
            // Each frame after the first second, size moves 1/30 of the way to zero and alpha
            // moves 1/10 of the way, so the fade rate depends on frame rate.
            GetComponent<ParticleSystem>().startSize += (0 - GetComponent<ParticleSystem>().startSize) / 30;
            GetComponent<ParticleSystem>().startColor += (new Color(GetComponent<ParticleSystem>().startColor.r, GetComponent<ParticleSystem>().startColor.g, GetComponent<ParticleSystem>().startColor.b, 0) - GetComponent<ParticleSystem>().startColor)/10;
        }
        if (t > 2)
        {
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        GetComponent<Rigidbody>().AddForce(-Vector3.up / 4);
    }
}
