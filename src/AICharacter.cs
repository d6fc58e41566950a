/*
 * Turns the object each frame to face the target that Attack stores, and Attack also sets the
 * animator's KickHand flag.
 */
using UnityEngine;

public class AICharacter : MonoBehaviour
{
    private Transform _target;

    public void Attack(Transform target)
    {
        _target = target;
        GetComponent<Animator>().SetBool("KickHand", true);
    }

    void Update()
    {
        if (_target)
        {
            transform.LookAt(_target.position, Vector3.up);
        }
    }
}
