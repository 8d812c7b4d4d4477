using UnityEngine;

public class light_control : MonoBehaviour {
    float t = 0;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        t += Time.deltaTime;
        if (t > 0.5f) {
            // After 0.5 s the intensity moves 1/100 of the way to zero each frame, e.g. 2 becomes
            // 1.98.
            GetComponent<Light>().intensity += (0 - GetComponent<Light>().intensity) / 100;
        }
	}
}
