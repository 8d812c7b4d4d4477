/*
 * Launches a particle object at a random pitch between -90 and 90 degrees, so it can move up or
 * down, using a fixed force of 30. It adds no extra downward force, fades after 1 second and is
 * destroyed at 2.5 seconds.
 */
using UnityEngine;

public class Particle_force_No_Gravity : MonoBehaviour
{
    float t = 0;
    // Use this for initialization
    void Start()
    {
        transform.eulerAngles = new Vector3(Random.Range(-90f, 90f), Random.Range(-180f, 180f), 0);
        GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 30);
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        if (t > 1)
        {
            // For example, a startSize of 1.0 becomes about 0.967 on the next frame.
            GetComponent<ParticleSystem>().startSize += (0 - GetComponent<ParticleSystem>().startSize) / 30;
            GetComponent<ParticleSystem>().startColor += (new Color(GetComponent<ParticleSystem>().startColor.r, GetComponent<ParticleSystem>().startColor.g, GetComponent<ParticleSystem>().startColor.b, 0) - GetComponent<ParticleSystem>().startColor) / 10;
        }
        if (t > 2.5f)
        {
            Destroy(gameObject);
        }
    }

}
