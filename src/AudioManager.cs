/*
 * Plays one-shot sound effects and toggles music and sound through two UI buttons. Each effect
 * method instantiates a copy of audioObject, assigns its clip, plays it and destroys the copy
 * after a fixed lifetime. Every effect is skipped while SouOn is false. Start turns both flags on
 * and sets the matching button sprites, so the settings do not carry over between loads of this
 * component. Music is muted by setting the source's volume to 0 instead of stopping it, so the
 * track keeps its playback position.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {

    public AudioClip boxCorrectChosen;
    public AudioClip boxWrongChosen;
    public AudioClip bonuss;
    public AudioClip levelpassed;
    public AudioClip boxopened;

    public GameObject audioObject;

    public AudioSource music;

    public Button Music, Sound;

    public Sprite MusicOn, MusicOff, SoundOn, SoundOff;

    /// <summary>
    /// Static, so every AudioManager instance reads and writes the same two flags.
    /// </summary>
    public static bool MusOn, SouOn;

	public void boxChosen(bool isokey)
    {
        
        if (!SouOn) return;

        if (isokey)
        {
            GameObject audioo = Instantiate(audioObject);
            audioo.GetComponent<AudioSource>().clip = boxCorrectChosen;
            audioo.GetComponent<AudioSource>().Play();
            // The copy is destroyed after 1 second, so any part of the clip longer than that is
            // cut off.
            Destroy(audioo, 1.0f);
        }
        else
        {
            GameObject audioo = Instantiate(audioObject);
            audioo.GetComponent<AudioSource>().clip = boxWrongChosen;
            audioo.GetComponent<AudioSource>().Play();
            Destroy(audioo, 1.0f);
        }
        
    }

    public void bonus()
    {
        if (!SouOn) return;

        GameObject audioo = Instantiate(audioObject);
        audioo.GetComponent<AudioSource>().clip = bonuss;
        audioo.GetComponent<AudioSource>().Play();
        Destroy(audioo, 1.0f);
    }

    public void levepassed()
    {
        if (!SouOn) return;

        GameObject audioo = Instantiate(audioObject);
        audioo.GetComponent<AudioSource>().clip = levelpassed;
        audioo.GetComponent<AudioSource>().Play();
        // A 3 second lifetime, longer than the box-choice sounds, leaves room for a longer clip.
        Destroy(audioo, 3.0f);
    }
    public void boxopens()
    {
        if (!SouOn) return;

        GameObject audioo = Instantiate(audioObject);
        audioo.GetComponent<AudioSource>().clip = boxopened;
        audioo.GetComponent<AudioSource>().Play();
        Destroy(audioo, 3.0f);
    }

    public void ClickMusic()
    {
        if(MusOn)
        {
            MusOn = false;
            Music.image.sprite = MusicOff;
            music.volume = 0;
        }
        else
        {
            MusOn = true;
            Music.image.sprite = MusicOn;
            music.volume = 1;
        }
    }

    public void ClickSound()
    {
        if (SouOn)
        {
            SouOn = false;
            // Turning sound off only blocks new effects; copies that are already playing run until
            // they are destroyed.
            Sound.image.sprite = SoundOff;
        }
        else
        {
            SouOn = true;
            Sound.image.sprite = SoundOn;
        }
    }

    void Start()
    {
        Music.image.sprite = MusicOn;
        Sound.image.sprite = SoundOn;
        MusOn = true;
        SouOn = true;
    }

    void Update()
    {

    }

	
}
