/*
 * Each frame shows the static patronsCount in the object's Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class PatronsText : MonoBehaviour
{
    public static int patronsCount;

    void Update()
    {
        GetComponent<Text>().text = string.Empty + patronsCount;
    }
}
