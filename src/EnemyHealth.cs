/*
 * Holds an object's health and picks its animation each frame: with isEnemy set it only copies
 * health from EnemyController, otherwise it plays Death at zero or below, else Idle.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour {
    public int Health;
    public bool isEnemy;
    Animation anim;
    void Start() {
        anim = GetComponent<Animation>();
    }

    void Update() {
        if (isEnemy) {
            Health = GetComponent<EnemyController>().health;
            return;
        }
        if (Health <= 0) {
            anim.Play("Death");
            return;
        }
        anim.Play("Idle");
    }

    public void GetDamage(int damage) {
        Health -= damage;
    }
}
