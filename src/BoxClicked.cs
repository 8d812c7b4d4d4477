using UnityEngine;

public class BoxClicked : MonoBehaviour {

    public PlayController playController;

	// Use this for initialization
	void Start () {
	
	}

    void OnMouseDown()
    {
        // Needs a collider for OnMouseDown, and playController must be assigned.
        playController.BoxClicked(gameObject);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
