/*
 * Keeps the portrait and landscape copies of a game-over panel in step. When the orientation
 * changes, it turns on the matching copy and copies the player name across from the other copy's
 * InputField, using "Player" when that name is empty, then hides the other copy. It also shows the
 * video button only while UnityAds reports ready.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameOverCleaner : MonoBehaviour {
	public GameObject gameover,gameoverP;
	string last;
	void Start () {
	}
	public GameObject showVideo;

/// <summary>
/// Resets the name to "Player" each time this panel is enabled.
/// </summary>
void OnEnable() {
	transform.Find("InputField").gameObject.GetComponent<InputField>().text="Player";
}
	// Update is called once per frame
	void Update () {
		// last starts null, so the first Update always runs the swap.
		if(Screen.orientation.ToString()!=last) {
			if(Screen.orientation==ScreenOrientation.Portrait) {
				gameoverP.active=true;
				gameoverP.transform.Find("InputField").gameObject.GetComponent<InputField>().text=gameover.transform.Find("InputField").gameObject.GetComponent<InputField>().text;
				if(gameoverP.transform.Find("InputField").gameObject.GetComponent<InputField>().text==string.Empty)
					gameoverP.transform.Find("InputField").gameObject.GetComponent<InputField>().text="Player";
				
				gameover.active=false;
			}
			else {
				gameover.active=true;
				gameover.transform.Find("InputField").gameObject.GetComponent<InputField>().text=gameoverP.transform.Find("InputField").gameObject.GetComponent<InputField>().text;
				if(gameover.transform.Find("InputField").gameObject.GetComponent<InputField>().text==string.Empty)
					gameover.transform.Find("InputField").gameObject.GetComponent<InputField>().text="Player";
				gameoverP.active=false;
			}
		}
		last=Screen.orientation.ToString();
		if(UnityAds.isReady)
		 showVideo.active=true;
		else
			showVideo.active=false;
	}
}
