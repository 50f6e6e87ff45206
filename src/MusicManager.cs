/*
 * Keeps one persistent music player across scenes. Awake keeps the first instance and destroys
 * later copies; Update restarts songs[currentSong] whenever the source stops, so a finished track
 * repeats until changeMusic advances the index.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioClip[] songs;

    public int currentSong;
    private static MusicManager instance = null;
    void Awake()
    {
        #region MyRegion
        // A scene loading with its own copy loses it here, so the first instance and its current
        // song survive scene changes.
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        #endregion
    }

    // Start is called before the first frame update
    void Start()
    {
        #region MyRegion
        DontDestroyOnLoad(gameObject);
        #endregion
    }

    // Update is called once per frame
    void Update()
    {
        #region MyRegion
        if (!GetComponent<AudioSource>().isPlaying)
        {
            currentSong = currentSong % songs.Length;
            GetComponent<AudioSource>().clip = songs[currentSong];
            GetComponent<AudioSource>().Play();
        }
        #endregion
    }

    void OnDestroy()
    {
        #region MyRegion
        if (instance == this)
        {
            instance = null;
        }
        #endregion
    }

    public void pauseMusic()
    {
        #region MyRegion
        gameObject.GetComponent<AudioSource>().Pause();
        // Disabling the component stops Update, which would otherwise see the paused source as not
        // playing and restart the track.
        enabled = false;
        #endregion
    }

    public void resumeMusic()
    {
        #region MyRegion
        gameObject.GetComponent<AudioSource>().UnPause();
        enabled = true;
        #endregion
    }

    public void changeMusic()
    {
        #region MyRegion
        GetComponent<AudioSource>().Stop();
        // Wraps to 0 after the last song, e.g. with 3 songs the index goes 0, 1, 2, 0.
        if (currentSong < songs.Length - 1)
        {
            currentSong++;
        }
        else
        {
            currentSong = 0;
        }
        GetComponent<AudioSource>().clip = songs[currentSong];
        GetComponent<AudioSource>().Play();
        #endregion
    }
}
