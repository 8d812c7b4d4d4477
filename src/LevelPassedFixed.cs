/*
 * When the orientation changes, shows the matching level-passed panel, hides the other and writes
 * the static score, truncated to an int, into its Panel/score text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPassedFixed : MonoBehaviour {
	public GameObject levelpassed,	levelpassedP;
	public GameController x;
	string last;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// last starts null, so the first Update always sets the panel and score.
		if(Screen.orientation.ToString()!=last) {
			if(Screen.orientation==ScreenOrientation.Portrait) {
				levelpassedP.active=true;
				levelpassed.active=false;
				levelpassedP.transform.Find("Panel").Find("score").GetComponent<Text>().text=((int)GameController.score).ToString();
			}
			else {
				levelpassed.active=true;
				levelpassedP.active=false;
				levelpassed.transform.Find("Panel").Find("score").GetComponent<Text>().text=((int)GameController.score).ToString();

			}
		}
		last=Screen.orientation.ToString();
	}
}
