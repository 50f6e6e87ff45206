using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on an enemy beside its EnemyHealth. GameLogic shows and hides the slider.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public Slider HealthbarPrefab;

    // Update is called once per frame
    void Update()
    {
        #region MyRegion
        HealthbarPrefab.value = GetComponent<EnemyHealth>().Health;
        #endregion
    }
}
