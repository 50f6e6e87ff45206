/*
 * Drives the player's movement, legacy Animation clips, attacks, health and end-of-level states.
 * xValue, yValue and isRunning are public and read each frame; Punch and Kick are public entry
 * points. The is-flags form a small state machine: an attack or hit clears isIdle and GoIdle
 * restores it after the clip's length. At zero health Dead hands off to GameLogic's LoseGame,
 * while PlayKickAnimation freezes input and starts WinGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public GameObject player;
    [HideInInspector]
    public float xValue;
    [HideInInspector]
    public float yValue;
    [HideInInspector]
    public float speed = 4f;
    [HideInInspector]
    public float rotationSpeed = 3f;
    public bool isRunning;
    public bool isIdle = true;
    public bool isPunching;
    public bool isKicking;
    public bool isHit;
    public bool isDead;

    public int health = 100;

    public AnimationClip idleClip;
    public AnimationClip runningClip;
    public AnimationClip[] punchingClip;
    public AnimationClip[] kickingClip;
    public AnimationClip hitClip;
    public AnimationClip strafeClip;
    public AnimationClip[] deathAnimation;

    public Slider healthBar;

    public GameObject[] UIElements;

    public GameObject hitEffect;
    // Start is called before the first frame update
    void Start()
    {
        #region MyRegion
        // Setting speed on an AnimationState scales its playback; each attack array needs at least
        // three clips, all present in the player's Animation.
        player.GetComponent<Animation>()[idleClip.name].speed = 0.8f;
        player.GetComponent<Animation>()[kickingClip[0].name].speed = 1.5f;
        player.GetComponent<Animation>()[kickingClip[1].name].speed = 1.5f;
        player.GetComponent<Animation>()[kickingClip[2].name].speed = 1.5f;
        player.GetComponent<Animation>()[punchingClip[0].name].speed = 1.5f;
        player.GetComponent<Animation>()[punchingClip[1].name].speed = 1.5f;
        player.GetComponent<Animation>()[punchingClip[2].name].speed = 1.5f;
        player.GetComponent<Animation>()[runningClip.name].speed = 1.2f;
        #endregion
    }

    // Update is called once per frame
    void Update()
    {
        #region MyRegion
        // The slider mirrors health each frame, so it shows the value after clamping to 0 on death
        // or 100 on healing.
        healthBar.value = health;
        // Zeroes pitch and roll every frame so only the yaw from Move survives.
        player.transform.localEulerAngles = new Vector3(0, player.transform.localEulerAngles.y, 0);
        if (!isDead)
        {
            Animate();
            Move();
        }
        #endregion
    }

    private void Move()
    {
        #region MyRegion
        if (yValue > 0)
        {
            player.transform.position += player.transform.forward * yValue * speed * Time.deltaTime;
        }
        else if (yValue < 0)
        {
            // Backing up runs at one twelfth of forward speed, e.g. yValue -1 with speed 4 gives
            // about 0.33 units per second against 4 forward.
            player.transform.position += player.transform.forward * yValue * speed * Time.deltaTime / 12;
        }
        // Turning is applied per frame without Time.deltaTime: xValue 1 with rotationSpeed 3 turns
        // 3 degrees every frame.
        player.transform.Rotate(0, xValue * rotationSpeed, 0);
        #endregion
    }

    private void Animate()
    {
        #region MyRegion
        if (isIdle && !player.GetComponent<Animation>().IsPlaying(idleClip.name))
        {
            player.GetComponent<Animation>().CrossFade(idleClip.name);
        }
        if (isRunning)
        {
            if (yValue > 0)
            {
                player.GetComponent<Animation>().CrossFade(runningClip.name, 0.5f);
            }
            // Strafe plays only while turning and moving backwards; turning with yValue 0 leaves
            // the current clip.
            if (xValue > 0 || xValue < 0)
            {
                if (yValue < 0)
                {
                    player.GetComponent<Animation>().CrossFade(strafeClip.name, 0.5f);
                }
            }
        }
        #endregion    
    }

    public void Punch()
    {
        // Requiring isIdle blocks a new attack until GoIdle from the previous punch, kick or hit
        // has finished.
        if (isIdle && !isDead)
        {
            #region MyRegion
            isPunching = true;
            isIdle = false;
            int rand = Random.Range(0, punchingClip.Length);
            player.GetComponent<Animation>().CrossFade(punchingClip[rand].name, 0.5f);
            EnableHandColliders();
            // GoIdle waits AnimationClip.length, the clip's authored duration, not adjusted for
            // the 1.5 speed set in Start.
            StartCoroutine(GoIdle(punchingClip[rand].length));
            #endregion
        }
    }

    public void Kick()
    {
        #region MyRegion
        if (isIdle && !isDead)
        {
            isKicking = true;
            isIdle = false;
            int rand = Random.Range(0, kickingClip.Length);
            player.GetComponent<Animation>().CrossFade(kickingClip[rand].name, 0.5f);
            EnableFootColliders();
            StartCoroutine(GoIdle(kickingClip[rand].length));
        }
        #endregion
    }

    IEnumerator GoIdle(float length)
    {
        #region MyRegion
        // Queues idle to start after the current clip ends, while the wait below decides when
        // flags reset and hit colliders turn off.
        player.GetComponent<Animation>().CrossFadeQueued(idleClip.name, 0.5f);
        yield return new WaitForSeconds(length);
        // Idle returns only while a move or a hit is under way; a win or a death has cleared them.
        isIdle |= isPunching || isKicking || isHit;
        isPunching = false;
        isKicking = false;
        isHit = false;
        DisableColliders();
        #endregion
    }

    private void EnableHandColliders()
    {
        #region MyRegion
        // Searches SphereColliders on the player and its active children; only those tagged Arm
        // are enabled.
        SphereCollider[] hitColliders = player.GetComponentsInChildren<SphereCollider>();
        foreach (SphereCollider co in hitColliders)
        {
            if (co.tag == "Arm")
            {
                co.GetComponent<SphereCollider>().enabled = true;
            }
        }
        #endregion
    }

    private void EnableFootColliders()
    {
        #region MyRegion
        SphereCollider[] hitColliders = player.GetComponentsInChildren<SphereCollider>();
        foreach (SphereCollider co in hitColliders)
        {
            if (co.tag == "Leg")
            {
                co.GetComponent<SphereCollider>().enabled = true;
            }
        }
        #endregion
    }

    private void DisableColliders()
    {
        #region MyRegion
        SphereCollider[] hitColliders = player.GetComponentsInChildren<SphereCollider>();
        foreach (SphereCollider co in hitColliders)
        {
            co.GetComponent<SphereCollider>().enabled = false;
        }
        #endregion
    }

    public void ApplyDamage()
    {
        #region MyRegion
        if (!isDead)
        {
            isIdle = false;
            isRunning = false;
            isHit = true;
            // Integer Random.Range(1, 4) yields 1, 2 or 3, so health 2 can drop to -1 and is then
            // clamped to 0.
            health -= Random.Range(1, 4);
            GetComponent<GameLogic>().PlayPunchClip();
            if (health <= 0)
            {
                health = 0;
                Dead();
            }
            else
            {
                player.GetComponent<Animation>().CrossFade(hitClip.name, 0.5f);
                // Reusing GoIdle after a hit restores isIdle once the hit clip's length has
                // passed.
                StartCoroutine(GoIdle(hitClip.length));
            }
        }
        #endregion
    }

    private void Dead()
    {
        #region MyRegion
        // Clearing all action flags keeps any pending GoIdle from setting isIdle true again.
        isIdle = false;
        isRunning = false;
        isHit = false;
        isPunching = false;
        isKicking = false;
        isDead = true;
        player.GetComponent<Animation>().CrossFade(deathAnimation[Random.Range(0,deathAnimation.Length)].name, 0.5f);
        GetComponent<GameLogic>().PlayDieSound();
        StartCoroutine(GetComponent<GameLogic>().LoseGame());
        #endregion
    }

    public void healthPickedUp()
    {
        // Heals 10 to 30 points, since 31 is excluded, then clamps, e.g. health 90 plus 25 is cut
        // to 100.
        int healAmount = Random.Range(10, 31);
        health += healAmount;
        GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayHealthSound();
        if (health > 100)
        {
            health = 100;
        }
    }

    public void PlayKickAnimation()
    {
        for (int i = 0; i < UIElements.Length; i++)
        {
            UIElements[i].gameObject.SetActive(false);
        }
        // Zeroing input and clearing flags stops Move and Animate from overriding the kick; a
        // pending GoIdle then finds no flag and leaves isIdle false.
        xValue = 0;
        yValue = 0;
        isIdle = false;
        isRunning = false;
        isPunching = false;
        isKicking = false;
        isHit = false;
        player.GetComponent<Animation>().Stop();
        player.GetComponent<Animation>().CrossFade(kickingClip[0].name, 0.5f);

        GameObject.Find("SoundManager").GetComponent<SoundManager>().playFenceSound();

        StartCoroutine(GetComponent<GameLogic>().WinGame());
    }

    public void PlayHitEffect(Transform pos)
    {
        #region MyRegion
        // The effect spawns at the given transform's position with no rotation and is destroyed
        // 0.4 seconds later by DestroyHitEffect.
        GameObject obj = Instantiate(hitEffect, pos.position, Quaternion.identity);
        StartCoroutine(DestroyHitEffect(obj));
        #endregion
    }

    IEnumerator DestroyHitEffect(GameObject obj)
    {
        #region MyRegion
        yield return new WaitForSeconds(0.4f);
        Destroy(obj);
        #endregion
    }
}
