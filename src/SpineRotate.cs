/*
 * Marks an object as the spine; it carries no code of its own.
 */
using UnityEngine;

public class SpineRotate : MonoBehaviour
{
}
