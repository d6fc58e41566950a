/*
 * Shows the withdraw panel, or swaps it for the loading panel; both panel fields must be assigned
 * before either call.
 */
using UnityEngine;

public class ControllerPrivacyPolicyPanels : MonoBehaviour
{
    public GameObject withdrawPanel;
    public GameObject loadingPanel;

    public void ShowWithdrawPanel()
    {
        withdrawPanel.SetActive(true);
    }

    public void ShowLoadingPanel()
    {
        withdrawPanel.SetActive(false);
        loadingPanel.SetActive(true);
    }
}
