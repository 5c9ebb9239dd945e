/*
 * Closing hides this panel and reactivates the panel last given to set_prev_panel; if none was
 * given, it only hides.
 */
using UnityEngine;

public class store : MonoBehaviour
{
    private GameObject prev_panel;

    public void set_prev_panel(GameObject panel)
    {
        prev_panel = panel;
    }

    public void close_pressed()
    {
        gameObject.SetActive(false);
        if (prev_panel != null)
        {
            prev_panel.SetActive(true);
        }
    }
}
