// A stand-in for the Unity engine, not Unity itself: the one UI part that the scripts set.
namespace UnityEngine.UI;

public class Slider : MonoBehaviour
{
    public float value;
}
