/*
 * Keeps one persistent sound-effect player across scenes and plays a chosen clip through its
 * single AudioSource. Awake keeps the first instance and destroys later copies; each play method
 * swaps the source's clip and restarts it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip soundToPlay;

    public AudioClip fenceClip;

    public AudioClip healthClip;
    private static SoundManager instance = null;
    void Awake()
    {
        #region MyRegion
        // Other scripts find this by the name SoundManager, so only the surviving first instance
        // answers after a scene reload.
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
    public void playSound()
    {
        #region MyRegion
        // All three play methods share one AudioSource, so starting a new sound cuts off whichever
        // one is playing.
        GetComponent<AudioSource>().clip = soundToPlay;
        GetComponent<AudioSource>().Play();
        #endregion
    }

    public void playFenceSound()
    {
        #region MyRegion
        GetComponent<AudioSource>().clip = fenceClip;
        GetComponent<AudioSource>().Play();
        #endregion
    }

    public void PlayHealthSound()
    {
        #region MyRegion
        GetComponent<AudioSource>().clip = healthClip;
        GetComponent<AudioSource>().Play();
        #endregion
    }
}
