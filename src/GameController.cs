/*
 * Runs the flow of a timed matching game. It drives the start, instruction, level-passed, score
 * board and game-over panels, most of which have a portrait and a landscape copy picked by screen
 * orientation. TourStart resets the static Level and score, starts the countdown and asks
 * tourOrganiser to build level 0 from three per-level arrays; RealLevelPassed moves Level on and
 * builds the next level. Update counts time down and eases the shown score toward the static score
 * that PlayController changes. Scores are kept in PlayerPrefs as a count under "size" plus one
 * "name$score$date" string under each index key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Static so PlayController can add to it and LevelPassedFixed can read it without a reference.
	/// </summary>
	public static float score=0;
	public TourOrganiser tourOrganiser;
	public GameObject startScreen,startScreenP;
	public GameObject PlayScreen ;
	public GameObject GameOverScreen ;
	public GameObject GameOverScreenP ;
	public GameObject GameOverScreen2;
	public GameObject scoreBoard, scoreBoardP;
	public GameObject levelPassed,levelPassedP;
	public GameObject instruction,instructionP;
	public GameObject rateup;
	public Text TimeText, ScoreText;
	/// <summary>
	/// These three arrays are read in parallel at index Level, so each must have an entry for every
	/// level a player can reach.
	/// </summary>
	public int[] LevelDimensions,LevelErased,LevelTypes;
	public InputField inputField;
	public static int Level;
	public AudioManager audiomanager;
	/// <summary>
	/// True when the score board was opened during play (game paused), false when opened from game
	/// over; closeScoreBoard uses it to pick where to return.
	/// </summary>
	private bool last=true;
	public bool gameIsRunning;
	public float time;
	public float StartingTime=600;
	// Use this for initialization
	void Start () {
		// On the very first launch "islogged" is missing, so the else branch sets it and shows the
		// start screen. On later launches the rating panel shows until "HasRated" exists.
		if (PlayerPrefs.HasKey("islogged") && !PlayerPrefs.HasKey("HasRated"))
			{
				rateup.active=true;
			}
		else
			{
				PlayerPrefs.SetInt("islogged",1);
				PlayScreen.active=false;
				ActivateScreen("startscreen");
			}
			// Scheduled on every launch, whichever branch ran.
			Invoke ("WaitForAD",7);

		
	}
	public void WatchVideoForReward() {
		UnityAds.instance.ShowRewardedAd();
	}
	public void WaitForAD() {
		AdsController.instance.showAdMobIntertitial();
		Debug.Log("AD");
	}
	/// <summary>
	/// Keeps a running count under "AD"; the interstitial is requested in both branches.
	/// </summary>
	public void CheckAD() {
		if(PlayerPrefs.HasKey("AD")) {
			int n = PlayerPrefs.GetInt("AD");
			PlayerPrefs.SetInt("AD",n+1);
			AdsController.instance.showAdMobIntertitial();
		}
		else {
			PlayerPrefs.SetInt("AD",1);
			AdsController.instance.showAdMobIntertitial();
		}
	}
	public void RealLevelPassed() {
			// Level is raised before indexing, so passing level 0 builds the entry at index 1.
			Level++;
			tourOrganiser.runTour(LevelDimensions[Level],LevelErased[Level],LevelTypes[Level]);
			CheckAD();
	}
	public void Instruction() {
		// With timeScale 0, Time.deltaTime is 0, so the countdown in Update stops until
		// InstructionClose restores it.
		Time.timeScale=0;
		ActivateScreen("instruction");
	}
	public void InstructionClose() {
		Time.timeScale=1;
		DeactivateScreen("instruction");
	}
	public void LevelPassed() {
		// Only shows the panel; the next level is built later, when onLevelPassed's animator state
		// exits and calls RealLevelPassed.
		ActivateScreen("levelpassed");
		audiomanager.levepassed();
	}
	public void TourStart() {
		Level=0;
		startScreen.active=false;
		startScreenP.active=false;
		PlayScreen.active=true;
		time=StartingTime;
		score=0;
		TimeText.text=timeToText(time);
		// Update parses ScoreText with int.Parse, so it must hold an integer string before
		// gameIsRunning is set.
		ScoreText.text=score.ToString();
		gameIsRunning=true;
		tourOrganiser.runTour(LevelDimensions[0],LevelErased[0],LevelTypes[0]);
	}
	/// <summary>
	/// Splits seconds into "m : ss"; for example 125.7 gives 2 and 5, so "2 : 05". A small negative
	/// time such as -0.01 truncates to "0 : 00".
	/// </summary>
	string timeToText(float x) {
		int minutes=(int)(x/60);
		int seconds=(int)(x%60);
		string text=minutes.ToString();
		if (seconds>=10)
			text=text+" : "+seconds;
		else
			text=text+" : 0"+seconds;
		return text;
	}
	/// <summary>
	/// Returns the characters before the first '$', or the whole string when there is none;
	/// "Ann$120$..." gives "Ann".
	/// </summary>
	string nameFromData(string str) {
		string name=string.Empty;
		for (int i=0;i<str.Length;i++)
			{
				if(str[i]=='$')
					break;
				name+=str[i];
			}
		return name;
	}
	bool hasNameInData(string name,List<string> data) {
		for (int i=0;i<data.Count;i++) {
			if(nameFromData(data[i])==name)
				return true;
		}
		return false;
	}
	/// <summary>
	/// Drops the last three characters of the culture-formatted current time, so what is cut
	/// depends on the current culture.
	/// </summary>
	string currentDate() {
        string dateStr = System.DateTime.Now.ToString();
        string date=string.Empty;
		for (int i=0;i<dateStr.Length-3;i++)
			date+=dateStr[i];
		return date;
	}
	void OnApplicationQuit() {
		saveScore("Player",score);
	}
	/// <summary>
	/// Always appends a new entry at index size and never overwrites. A name already in use gets a
	/// numeric suffix: with "Player" and "Player 1" stored, the new entry is "Player 2".
	/// </summary>
	void saveScore(string name,float score) {
		int size;
		Debug.Log(name);
		if(PlayerPrefs.HasKey("size"))
			size=PlayerPrefs.GetInt("size");
		else
			size=0;
		List<string> entries=new List<string>();
		bool nameTaken=false;
		for (int i=0;i<size;i++)
			{
				string str=PlayerPrefs.GetString(i.ToString());
				entries.Add(str);
				if(nameFromData(str)==name) 
					nameTaken=true;
			}
		if(nameTaken==false) {
			PlayerPrefs.SetInt("size",size+1);
			PlayerPrefs.SetString(size.ToString(),name+"$"+score+"$"+currentDate());
		}
		else {
			int highestSuffix=-1;
			// Every suffix from 0 to 99 is checked against all entries, and the highest one found
			// wins.
			for (int i=0;i<100;i++) {
				string checkString=name+" "+i;
				if(hasNameInData(checkString,entries))
					highestSuffix=i;
			}
			if(highestSuffix==-1) {
				PlayerPrefs.SetInt("size",size+1);
				PlayerPrefs.SetString(size.ToString(),name+" 1"+"$"+score+"$"+ currentDate());
			}
			else {
			PlayerPrefs.SetInt("size",size+1);
			PlayerPrefs.SetString(size.ToString(),name+" "+(highestSuffix+1)+"$"+score+"$"+currentDate());
			}
		}
	}
	/// <summary>
	/// Panels are chosen by string; an unknown name does nothing. Only ScreenOrientation.Portrait
	/// picks the P copy, and every other orientation gets the landscape one.
	/// </summary>
	void ActivateScreen(string screen) {
		if(screen=="GameOver") {
			if(Screen.orientation==ScreenOrientation.Portrait) {
				GameOverScreenP.active=true;
				GameOverScreen.active=false;
			}
			else {
				GameOverScreenP.active=false;
				GameOverScreen.active=true;
			}
		}
		if(screen=="levelpassed") {
			levelPassedP.active=false;
			levelPassed.active=true;
		}
		if(screen=="GameOver2") {
			GameOverScreen2.active=true;
		}
		if(screen=="scoreBoard") {
			if(Screen.orientation==ScreenOrientation.Portrait) {
				scoreBoardP.active=true;
				scoreBoard.active=false;
			}
			else {
				scoreBoardP.active=false;
				scoreBoard.active=true;
			}
		}
		if(screen=="startscreen") {
			if(Screen.orientation==ScreenOrientation.Portrait) {
				startScreenP.active=true;
				startScreen.active=false;
			}
			else {
				startScreenP.active=false;
				startScreen.active=true;
			}
		}
		if(screen=="instruction") {
			if(Screen.orientation==ScreenOrientation.Portrait) {
				instructionP.active=true;
				instruction.active=false;
			}
			else {
				instructionP.active=false;
				instruction.active=true;
			}
		}
	}
	/// <summary>
	/// Has no branch for "levelpassed" or "startscreen", so those names do nothing here.
	/// </summary>
	void DeactivateScreen(string screen) {
		if(screen=="GameOver") {
			GameOverScreenP.active=false;
			 GameOverScreen.active=false;
		}
		if(screen=="GameOver2") {
			GameOverScreen2.active=false;
		}
		if(screen=="scoreBoard") {
			scoreBoardP.active=false;
			scoreBoard.active=false;
		}
		if(screen=="instruction") {
			instruction.active=false;
			instructionP.active=false;
		}
	}
	public void SaveResultPress() {
		// Reads the name from the game-over copy for the current orientation; GameOverCleaner
		// keeps the text of both copies in step.
		if(Screen.orientation==ScreenOrientation.Portrait)
			saveScore(GameOverScreenP.transform.Find("InputField").gameObject.GetComponent<InputField>().text,score);
		else
			saveScore(GameOverScreen.transform.Find("InputField").gameObject.GetComponent<InputField>().text,score);
		DeactivateScreen("GameOver");
		ActivateScreen("GameOver2");
		DeactivateScreen("scoreBoard");
	}
	public void PlayAgain() {
		DeactivateScreen("GameOver");
		DeactivateScreen("GameOver2");
		DeactivateScreen("scoreBoard");
		audiomanager.boxChosen(false);
		TourStart();
	}
	public void ScoreBoardINGAME() {
		// Pauses the game, and marks it so closeScoreBoard resumes play instead of going back to
		// game over.
		last=true;
		ActivateScreen("scoreBoard");
		 Time.timeScale=0;
	}
	public void ScoreBoardCloseINGAME() {
		DeactivateScreen("scoreBoard");
		Time.timeScale=1;
	}
	public void ScoreBoard() {
		last=false;
		DeactivateScreen("GameOver");
		DeactivateScreen("GameOver2");
		ActivateScreen("scoreBoard");
	}
	public void closeScoreBoard() {
		if (last) {
			DeactivateScreen("scoreBoard");
			Time.timeScale=1;
		}
		else {
		DeactivateScreen("GameOver");
		ActivateScreen("GameOver2");
		DeactivateScreen("scoreBoard");
		}
	}
	void FixedUpdate () {
		if(Screen.orientation==ScreenOrientation.Portrait)
			Camera.main.orthographicSize=15;
		else 
			Camera.main.orthographicSize=10;
	}
	void Update () {
		if(!gameIsRunning)
			return;
		time-=Time.deltaTime;
		// After time runs out, the rest of this frame still updates the labels; later frames
		// return early.
		if(time<0) {
			gameIsRunning=false;
			ActivateScreen("GameOver");
		}
		TimeText.text=timeToText(time);
float shownScore=int.Parse(ScoreText.text);
		// Moves the shown score a fifteenth of the gap each frame and snaps once the gap is under
		// 15. For example, from 0 toward 300 it shows 20, then 38, and so on.
		float step=Mathf.Abs(score-shownScore)/15;
		if(step<1) step=Mathf.Abs(score-shownScore);
		if(shownScore>score)
			shownScore-=step;
		else
			shownScore+=step;
		ScoreText.text=((int)shownScore).ToString();
	}
}
