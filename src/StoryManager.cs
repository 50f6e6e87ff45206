/*
 * Steps through four story panels with FadeManager: Start shows the first, each button fades from
 * one panel to the next, and the fourth button passes its panel with 3 to another FadeTransition
 * overload.
 */
using UnityEngine;

public class StoryManager : MonoBehaviour
{
    public GameObject one;
    public GameObject two;
    public GameObject three;
    public GameObject four;

    // Start is called before the first frame update
    void Start()
    {
        one.gameObject.SetActive(true);
        // FadeManager is looked up by object name on every call, so an object of that name with
        // that component must exist.
        GameObject.Find("FadeManager").GetComponent<FadeManager>().FadeTransition(one);
    }

    // Update is called once per frame
    void Update()
    {
        #region MyRegion
        #endregion
    }

    public void FirstButtonClicked()
    {
        GameObject.Find("FadeManager").GetComponent<FadeManager>().FadeTransition(one, two); 
    }

    public void SecondButtonClicked()
    {
        GameObject.Find("FadeManager").GetComponent<FadeManager>().FadeTransition(two,three);
    }

    public void ThirdButtonClicked()
    {
        GameObject.Find("FadeManager").GetComponent<FadeManager>().FadeTransition(three, four);
    }

    public void FourthButtonClicked()
    {
        GameObject.Find("FadeManager").GetComponent<FadeManager>().FadeTransition(four, 3);
    }
}
