using UnityEngine;

public class Test : MonoBehaviour
{
    GameObject fence;
    // Start is called before the first frame update
    void Start()
    {
        // Needs GameLogic.Start to have run first, so currentLevelGameObject is set. Among
        // fence-tagged objects, the last one found is used.
        foreach (Transform parent in GameObject.Find("ScriptManager").GetComponent<GameLogic>().currentLevelGameObject.transform)
        {
            if (parent.name == "LevelObjects")
            {                
                foreach(Transform child in parent.transform)
                {
                    if(child.tag == "Fence")
                    {
                        fence = child.gameObject;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space gives the fence a Rigidbody, once, and pushes it along its own forward axis
            // with force 2000.
            Rigidbody rb = fence.GetComponent<Rigidbody>();
            if (!rb)
            {
                rb = fence.AddComponent<Rigidbody>();
            }
            rb.AddRelativeForce(Vector3.forward * 2000);
        }
    }
}
