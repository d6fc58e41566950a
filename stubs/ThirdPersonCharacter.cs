// Stands in for the character of Unity's Standard Assets, which no registry serves: only the
// velocity that the scripts read, taken from its Rigidbody.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public Vector3 velocity { get { return GetComponent<Rigidbody>().velocity; } }
    }
}
