using UnityEngine;

public class destroy : MonoBehaviour {
    // Use this for initialization
    void Start () {
		// Removes this object 10 seconds after it starts, whatever it is doing.
		Destroy(gameObject, 10);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
