/*
 * BackButton hides the open panel and shows the menu panel again.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public GameObject menuPanel;
    public GameObject openPanel;

    public void BackButton()
    {
        openPanel.SetActive(false);
        menuPanel.SetActive(true);
    }
}
