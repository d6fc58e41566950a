/*
 * On click, clears ControllerGpdrData.IsAccept, then asks the privacy panels controller to show
 * loading.
 */
using UnityEngine;
using UnityEngine.UI;


public class GdprAddWithdrawYes : MonoBehaviour
{

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() => {
				ControllerGpdrData.IsAccept = false;
				FindObjectOfType<ControllerPrivacyPolicyPanels>().ShowLoadingPanel();
			});
	}

}
