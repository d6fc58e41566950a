/*
 * Makes the attached Button's click show the withdraw panel via the scene's
 * ControllerPrivacyPolicyPanels.
 */
using UnityEngine;
using UnityEngine.UI;


public class GdprOpenWithdraw : MonoBehaviour
{

	Button currentButton;

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() => {
				FindObjectOfType<ControllerPrivacyPolicyPanels>().ShowWithdrawPanel();
			});
	}

}
