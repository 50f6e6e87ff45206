using UnityEngine;

public class LookAtTargetController : MonoBehaviour
{
    public Transform Target;

    // Update is called once per frame
    void Update()
    {
        #region MyRegion
        if (Target)
        {
            transform.LookAt(Target);
        }
        #endregion
    }
}
