using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public int health = 100;

    public void ApplyDamage()
    {
        #region MyRegion
        // Each hit removes 1 to 3 health, as the player's does. At 0 the enemy leaves its level's
        // "Enemies", so GameLogic.IsEnemyZero counts one fewer.
        health -= Random.Range(1, 4);
        if (health <= 0)
        {
            health = 0;
            Destroy(gameObject);
        }
        #endregion
    }
}
