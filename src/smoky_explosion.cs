/*
 * Waits delay seconds, then pushes the object along its current forward direction with force 200
 * times force_k times a random factor between 0.9 and 1.1, without re-aiming it. Fading begins 0.2
 * seconds after the delay and the object is destroyed 7 seconds after it. delay defaults to 0,
 * which launches the object on the first physics step.
 */
using UnityEngine;

public class smoky_explosion : MonoBehaviour
{
    float t1 = 0;
    float t = 0;
    public float delay;
    bool expl;
    public float force_k=1;
    void explo()
    {
        expl = true;
        GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 200 * force_k * Random.Range(0.9f, 1.1f));
    }

    // Update is called once per frame
    void Update()
    { 
        t1 += Time.deltaTime;
        if (t1 >= delay) { 
            t += Time.deltaTime;
            if (t > 0.2f) {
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
        // The expl flag limits the launch to one impulse; after it, no further force is added.
        if (t1 >= delay && !expl)
        {
            explo();
        }
    }
}
