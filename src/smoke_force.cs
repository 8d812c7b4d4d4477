/*
 * Waits delay seconds, then launches the object upward at a random tilt with force 50 times
 * force_k times a random factor between 0.9 and 1.1. After the launch it adds a small downward
 * force on every physics step. A second timer starts only once the delay has passed. It begins
 * fading size and alpha 3 seconds after the delay and destroys the object at 7, so the total
 * lifetime is delay plus 7 seconds.
 */
using UnityEngine;

public class smoke_force : MonoBehaviour
{
    float t1 = 0;
    float t=0;
                bool expl;
    public float delay = 0.7f, force_k=1;
    void explo() {
        // Set before aiming so that the launch in FixedUpdate happens only once.
        expl = true;
        transform.eulerAngles = new Vector3(Random.Range(-50f, -85f), Random.Range(-180f, 180f), 0);
        GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 50 * force_k * Random.Range(0.9f,1.1f));
    }
            // Update is called once per frame
            void Update()
    {
        t1 += Time.deltaTime;
        // Until the delay passes, t stays at 0, so neither the fade nor destruction can start.
        if (t1 >= delay) { 
                t += Time.deltaTime;
            if (t > 3) {
                print(GetComponent<ParticleSystem>().startSize);
                GetComponent<ParticleSystem>().startSize += (0 - GetComponent<ParticleSystem>().startSize) / 30;
                GetComponent<ParticleSystem>().startColor += (new Color(GetComponent<ParticleSystem>().startColor.r, GetComponent<ParticleSystem>().startColor.g, GetComponent<ParticleSystem>().startColor.b, 0) - GetComponent<ParticleSystem>().startColor) / 10;
            }
            if (t > 7)
            {
                Destroy(gameObject);
            }
        }
    }

    void FixedUpdate()
    {
        if (t1 >= delay)
        {
            if (!expl)
            {
                explo();
            }
            GetComponent<Rigidbody>().AddForce(-Vector3.up / 4);
        }
    }
}
