/*
 * Swaps a normal and a hover texture as the pointer moves over the object, and shows the normal
 * one on enable. The texture coming into view appears at once, while the one going away is hidden
 * 0.05 seconds later by a coroutine; StopAllCoroutines drops any pending hide, so quick hover
 * changes cannot hide the texture that should now be visible.
 */
using UnityEngine;
using System.Collections;

public class LogoImageButton : MonoBehaviour
{
    public UITexture normal;
    public UITexture hover;

    private void OnEnable()
    {
        if (normal != null && hover != null)
        {
            NGUITools.SetActive(normal.gameObject, true);
            NGUITools.SetActive(hover.gameObject, false);
        }
    }

    void OnHover(bool isOver)
    {
        if (this.normal != null && this.hover != null)
        {
            if (!isOver)
            {
                NGUITools.SetActive(normal.gameObject, true);
                SetActive(hover.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(hover.gameObject, true);
                SetActive(normal.gameObject, false);
            }
        }
    }

    void SetActive(GameObject gameObject, bool state)
    {
        StopAllCoroutines();
        StartCoroutine(Activate(gameObject, state));
    }

    IEnumerator Activate(GameObject gameObject, bool state)
    {
        yield return new WaitForSeconds(0.05f);
        NGUITools.SetActive(gameObject, state);
    }
}
