/*
 * Sets up the chosen level and serves as a shared helper for level queries, sounds and scene
 * changes. Start activates the child of levelsContainer named Level_ plus the level stored in
 * PlayerPrefs, then places the player at that level's SpawnPoint. The later methods search
 * currentLevelGameObject's children by name or tag, so Start must have set it first. WinGame and
 * LoseGame are coroutines that wait, then load fixed scene indices.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameLogic : MonoBehaviour
{
    public GameObject player;
    public GameObject levelsContainer;
    [HideInInspector]
    public GameObject currentLevelGameObject;
    private int level;
    public AudioClip[] punchClips;

    public GameObject arrow;
    public GameObject mainCamera;

    public float[] yAngle;

    public AudioClip[] dieClip;
    // Start is called before the first frame update
    void Start()
    {
        #region MyRegion
        // The level number is 1-based: it names Level_N and indexes yAngle at level - 1, so level
        // 1 uses yAngle[0].
        level = PlayerPrefs.GetInt("levelSelected");
        foreach (Transform child in levelsContainer.transform)
        {
            // Only the matching child is activated; if several match, the last one becomes
            // currentLevelGameObject.
            if (child.name == "Level_" + level)
            {
                child.gameObject.SetActive(true);
                currentLevelGameObject = child.gameObject;
            }
        }
        foreach (Transform child in currentLevelGameObject.transform)
        {
            if (child.name == "SpawnPoint")
            {
                player.transform.position = child.position;
                // Keeps the spawn point's x and z tilt but replaces its yaw with the per-level
                // angle from yAngle.
                player.transform.localEulerAngles = new Vector3(child.localEulerAngles.x, yAngle[level - 1], child.localEulerAngles.z);
            }
        }
        #endregion
    }

    // Update is called once per frame
    void Update()
    {
        #region MyRegion
        #endregion
    }

    public void PlayPunchClip()
    {
        #region MyRegion
        // Integer Random.Range excludes the max, so rand lies in 0 to punchClips.Length - 1;
        // PlayOneShot lets clips overlap instead of replacing each other.
        int rand = Random.Range(0, punchClips.Length);
        GetComponent<AudioSource>().PlayOneShot(punchClips[rand]);
        #endregion
    }

    public int IsEnemyZero()
    {
        #region MyRegion
        int enemyCount = 0;
        foreach (Transform child in currentLevelGameObject.transform)
        {
            if (child.name == "Enemies")
            {
                // Returns the child count of the Enemies object, so 0 means none remain under it;
                // with no Enemies child the result is also 0.
                enemyCount = child.childCount;
            }
        }
        return enemyCount;
        #endregion
    }

    public void EnableArrow()
    {
        #region MyRegion
        GameObject target = null;
        arrow.gameObject.SetActive(true);
        foreach(Transform parentChild in currentLevelGameObject.transform)
        {
            if(parentChild.name == "LevelObjects")
            {
                foreach(Transform child in parentChild.transform)
                {
                    // If several children carry the Fence tag, the last one found becomes the
                    // arrow's target.
                    if(child.tag == "Fence")
                    {
                        target = child.gameObject;
                    }
                }
            }
        }
        arrow.GetComponent<LookAtTargetController>().Target = target.transform;
        #endregion
    }

    public IEnumerator WinGame()
    {
        #region MyRegion
        mainCamera.gameObject.SetActive(false);
        foreach (Transform child in currentLevelGameObject.transform)
        {
            if (child.name == "Camera")
            {
                child.gameObject.SetActive(true);
            }
        }
        // Waits three seconds on the level's own camera before loading scene 5.
        yield return new WaitForSeconds(3f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(5);
        #endregion
    }

    public IEnumerator LoseGame()
    {
        #region MyRegion
        yield return new WaitForSeconds(4.5f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(6);
        #endregion
    }

    public void EnableHealthBars()
    {
        #region MyRegion
        foreach(Transform parentChild in currentLevelGameObject.transform)
        {
            if(parentChild.name == "Enemies")
            {
                foreach(Transform child in parentChild.transform)
                {
                    // Every direct child of Enemies needs a HealthBar; the toggle acts on its
                    // HealthbarPrefab object, not on the enemy itself.
                    child.GetComponent<HealthBar>().HealthbarPrefab.gameObject.SetActive(true);
                }
            }
        }
        #endregion
    }

    public void DisableHealthBars()
    {
        #region MyRegion
        foreach (Transform parentChild in currentLevelGameObject.transform)
        {
            if (parentChild.name == "Enemies")
            {
                foreach (Transform child in parentChild.transform)
                {
                    child.GetComponent<HealthBar>().HealthbarPrefab.gameObject.SetActive(false);
                }
            }
        }
        #endregion
    }

    public void PlayDieSound()
    {
        #region MyRegion
        GetComponent<AudioSource>().PlayOneShot(dieClip[Random.Range(0,dieClip.Length)]);
        #endregion
    }
}
