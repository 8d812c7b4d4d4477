/*
 * At start, downloads the text at URL with WWW and stores its body in _Interstitial, restarting
 * the coroutine whenever the request reports an error.
 */
using UnityEngine;
using System.Collections;

public class ReadFromTxt : MonoBehaviour {

	public static ReadFromTxt instance;
	public string URL = "https://config.example/mahjongandroid.txt";
	public string URL_IOS = "https://config.example/moron.txt";
	[HideInInspector]
	public string _Interstitial= string.Empty;
	[HideInInspector]
	public string _BundleIDForAd = string.Empty;

	void Awake()
	{
		instance = this;
	}

	public void Start()
	{
		StartCoroutine(Check());
	}


	IEnumerator Check()
	{
		WWW w = new WWW(URL);
		yield return w;
		if (w.error != null) 
		{
			StartCoroutine(Check());
		} 
		else 
		{

			_Interstitial = w.text;

		}
	}
}
