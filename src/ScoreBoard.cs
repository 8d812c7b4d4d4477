using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Each time the scoreboard opens, lists the results that GameController.saveScore stored as
/// "name$score$date", highest score first.
/// </summary>
public class ScoreBoard : MonoBehaviour {
	public Text results;

	void OnEnable() {
		List<string[]> rows=new List<string[]>();
		int size=PlayerPrefs.HasKey("size") ? PlayerPrefs.GetInt("size") : 0;
		for (int i=0;i<size;i++)
			rows.Add(PlayerPrefs.GetString(i.ToString()).Split('$'));
		// The score and the date are the last two parts, so a name may hold a '$'.
		rows.Sort((a,b)=>float.Parse(b[b.Length-2]).CompareTo(float.Parse(a[a.Length-2])));
		string text=string.Empty;
		foreach (string[] row in rows)
			text+=string.Join("$",row,0,row.Length-2)+"  "+row[row.Length-2]+"  "+row[row.Length-1]+"\n";
		results.text=text;
	}
}
