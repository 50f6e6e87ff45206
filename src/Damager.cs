/*
 * On each Fire1 press, casts a ray from the main camera through the mouse position; if the first
 * collider hit is tagged Enemy, it plays Shot and sends GetDamage with Power to that object.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Damager : MonoBehaviour {
    public AudioClip Shot;
    public int Power = 10;

    private AudioSource source;
    void Start() {
        source = GetComponent<AudioSource>();
    }

    void Update() {
        if (Input.GetButtonDown("Fire1")) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                if (hit.collider.CompareTag("Enemy") ) {
                    source.clip = Shot;
                    source.Play();
                    hit.collider.SendMessage("GetDamage",Power);
                }
            }
        }
    }
}
