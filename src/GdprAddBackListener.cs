/*
 * Makes the attached Button's click call BackButton on the scene's MainMenu.
 */
using UnityEngine;
using UnityEngine.UI;


public class GdprAddBackListener : MonoBehaviour
{

	Button currentButton;

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() => {
				FindObjectOfType<MainMenu>().BackButton();
			});
	}

}
