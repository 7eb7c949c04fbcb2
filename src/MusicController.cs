/*
 * Plays music from a single instance that persists across scenes, fading the volume when tracks
 * change. Play methods swap the clip at once and set targetTrack. Update ramps fade down until
 * track catches up, then back up to 0.6, and applies it as the volume. PlayBasketballOther plays a
 * one-shot clip, after which Update resumes looping basketball music.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

    public AudioSource sourceMusic;
    public AudioClip[] tracks;
    public AudioClip[] basketball;
    public AudioClip[] football;
    public AudioClip jumper;
    public Track track;
    public Track targetTrack;
    public AudioClip[] basketballOther;
    float fade;

    public static MusicController instance;

    int currentBasketballSound;

    private bool trackPending;

    // Use this for initialization
    void Awake () {
		
    }

    // Use this for initialization
    void Start () {
        this.track = Track.None;
        currentBasketballSound = 0;

        // musica main noise
        if (instance != null) {

           // A later instance only restarts the main track when the surviving one isn't already
           // playing it, then removes this component; the first instance survives scene loads.
           if(instance.sourceMusic.clip == null || instance.sourceMusic.clip.name !=this.tracks[0].name) {
                instance.PlayMainSoundtrack();
            }
            

            DestroyImmediate(this);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        instance.PlayMainSoundtrack();

    }

    // basquet touch
    public void PlayBasketballOther(int _id) {

        this.sourceMusic.loop = false;
        trackPending = true;

        // Only ids 0 and 1 choose a clip; any other id changes nothing but the loop and pending
        // flags.
        switch (_id) {
            case 0: {
                this.targetTrack = Track.BasketballOther01;
                this.sourceMusic.clip = this.basketballOther[0];
                this.sourceMusic.Play();

                break;
            }
            case 1: {
                this.targetTrack = Track.BasketballOther02;
                this.sourceMusic.clip = this.basketballOther[1];
                this.sourceMusic.Play();

                break;
            }
        }

    }
    

    public void PlayJumperSoundtrack()
    {
        this.targetTrack = Track.Jumper;
        this.sourceMusic.clip = this.jumper;
        this.sourceMusic.Play();
    }

    public void PlayMainSoundtrack()
    {
        // Targeting the current track means no fade-out, so fade just keeps rising to 0.6.
        this.targetTrack = this.track;
        this.sourceMusic.clip = this.tracks[0];
        this.sourceMusic.Play();
    }

    public void PlayFootballSoundtrackLayer(int _intensity)
    {
        this.targetTrack = Track.Football;
        this.sourceMusic.clip = this.football[_intensity];
        this.sourceMusic.Play();
    }

    public void PlayBasketballSoundtrack()
    {

        this.targetTrack = Track.Basketball;
        // Cycles through the basketball clips: with 3 clips, successive calls play 0, 1, 2, 0.
        this.sourceMusic.clip = this.basketball[currentBasketballSound];
        this.sourceMusic.Play();
        currentBasketballSound++;
        if(currentBasketballSound>= basketball.Length) {
            currentBasketballSound = 0;
        }
    }

	// Update is called once per frame
	void Update () {

        // fade falls one unit per second until it reaches zero, then track catches up and fade
        // climbs back; the new clip is already playing during the dip.
        if (this.track != this.targetTrack)
        {
            this.fade -= Time.deltaTime;
            if (this.fade <= 0f)
            {
                this.track = this.targetTrack;
            }
        }
        else
        {
            if (this.fade < 0.6f)
            {
                this.fade += Time.deltaTime;
            }
        }

        sourceMusic.volume = fade;

        // Once the non-looping clip ends, looping is restored and the next basketball clip starts.
        if(trackPending && !sourceMusic.isPlaying) {
            trackPending = false;
            this.sourceMusic.loop = true;
            this.PlayBasketballSoundtrack();
        }

	}
}
