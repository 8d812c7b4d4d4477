using UnityEngine;

public class sound_delay : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The argument is a start delay counted in audio samples, not seconds.
        GetComponent<AudioSource>().Play(100200);
	}
    // Update is called once per frame
    void Update () {
	
	}
}
