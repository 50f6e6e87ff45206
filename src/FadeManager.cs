/*
 * Fades story pages by moving their CanvasGroup alpha from frame to frame in coroutines. Each
 * FadeTransition overload starts one: fade a page in, fade one page out and the next in, or fade a
 * page out and then load a scene. The steps yield the inner Fade, so each waits for the fade
 * before it to end.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades story pages through their CanvasGroup alpha over fadeTime seconds.
/// </summary>
public class FadeManager : MonoBehaviour
{
    public float fadeTime = 1f;

    public void FadeTransition(GameObject page)
    {
        #region MyRegion
        StartCoroutine(Fade(page, 0f, 1f));
        #endregion
    }

    public void FadeTransition(GameObject from, GameObject to)
    {
        #region MyRegion
        StartCoroutine(FadeToPage(from, to));
        #endregion
    }

    public void FadeTransition(GameObject from, int scene)
    {
        #region MyRegion
        StartCoroutine(FadeToScene(from, scene));
        #endregion
    }

    IEnumerator FadeToPage(GameObject from, GameObject to)
    {
        #region MyRegion
        yield return Fade(from, 1f, 0f);
        from.SetActive(false);
        to.SetActive(true);
        yield return Fade(to, 0f, 1f);
        #endregion
    }

    IEnumerator FadeToScene(GameObject from, int scene)
    {
        #region MyRegion
        yield return Fade(from, 1f, 0f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        #endregion
    }

    IEnumerator Fade(GameObject page, float start, float end)
    {
        #region MyRegion
        CanvasGroup group = page.GetComponent<CanvasGroup>();
        for (float elapsed = 0f; elapsed < fadeTime; elapsed += Time.deltaTime)
        {
            group.alpha = Mathf.Lerp(start, end, elapsed / fadeTime);
            yield return null;
        }
        // The loop stops before elapsed reaches fadeTime, so the end value is set here.
        group.alpha = end;
        #endregion
    }
}
