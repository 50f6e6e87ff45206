/*
 * Routes trigger hits between fighters: a collider under the root named Player touching an enemy's
 * HitCollider damages that enemy, while a collider under an EnemyController touching
 * PlayerHitCollider damages the player.
 */
using UnityEngine;

public class HitManager : MonoBehaviour
{
    [HideInInspector]
    public bool soundPlayed;

    // Start is called before the first frame update
    void Start()
    {
        #region MyRegion
        #endregion
    }

    // Update is called once per frame
    void Update()
    {
        #region MyRegion
        #endregion
    }

    private void OnTriggerEnter(Collider other)
    {
        #region MyRegion
        if (other.gameObject.name == "HitCollider" && (transform.root.name == "Player"))
        {
            GameObject.Find("ScriptManager").GetComponent<PlayerController>().PlayHitEffect(this.transform);
            // HitCollider's parent must carry the EnemyController that takes the damage; both
            // cases show the hit effect at this collider.
            other.transform.parent.GetComponent<EnemyController>().ApplyDamage();
        }
        if (other.gameObject.name == "PlayerHitCollider" && GetComponentInParent<EnemyController>() != null)
        {
            GameObject.Find("ScriptManager").GetComponent<PlayerController>().ApplyDamage();
            GameObject.Find("ScriptManager").GetComponent<PlayerController>().PlayHitEffect(this.transform);
        }
        #endregion
    }
}
