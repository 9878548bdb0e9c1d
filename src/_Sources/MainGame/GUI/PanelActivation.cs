/*
 * Fades a single NGUI panel in or out and then destroys its own GameObject, so each instance
 * serves one transition. ActivatePanel starts the fade and Update drives it each frame.
 */
using UnityEngine;

public class PanelActivation : MonoBehaviour {

    private bool fading = false;
    private bool currentPanelState;
    private GameObject currentPanel;

    private void Update()
    {
        if (fading)
        {
            if (currentPanelState)
            {
                // Alpha changes by 4 per second, so a full fade lasts a quarter second. Only
                // direct children that have their own UIPanel are kept in step.
                currentPanel.GetComponent<UIPanel>().alpha = Mathf.MoveTowards(currentPanel.GetComponent<UIPanel>().alpha, 1.0f, Time.deltaTime * 4.0f);
                foreach (Transform child in currentPanel.transform)
                {
                    if (child.GetComponent<UIPanel>() != null)
                        child.GetComponent<UIPanel>().alpha = currentPanel.GetComponent<UIPanel>().alpha;
                }

                // The exact comparison works because MoveTowards returns the target itself once it
                // is within one step.
                if (currentPanel.GetComponent<UIPanel>().alpha == 1.0f)
                    Destroy(gameObject);
            }
            else
            {
                currentPanel.GetComponent<UIPanel>().alpha = Mathf.MoveTowards(currentPanel.GetComponent<UIPanel>().alpha, 0.0f, Time.deltaTime * 4.0f);
                foreach (Transform child in currentPanel.transform)
                {
                    if(child.GetComponent<UIPanel>() != null)
                        child.GetComponent<UIPanel>().alpha = currentPanel.GetComponent<UIPanel>().alpha;
                }
 
                if(currentPanel.GetComponent<UIPanel>().alpha == 0.0f)
                {
                    NGUITools.SetActive(currentPanel, currentPanelState);
                    Destroy(gameObject);
                }

            }


        }
    }

    public void ActivatePanel(GameObject panel, bool show)
    {
        if (show)
        {
            // Setting alpha to zero before activation keeps the panel from appearing fully visible
            // before the fade begins.
            panel.GetComponent<UIPanel>().alpha = 0.0f;
            NGUITools.SetActive(panel, show);
        }
        currentPanel = panel;
        currentPanelState = show;
        fading = true;
    }

}
