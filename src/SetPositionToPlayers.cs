/*
 * On start, moves this object to the Player-tagged object's position plus the serialized offset.
 */
using UnityEngine;

public class SetPositionToPlayers : MonoBehaviour
{
    [SerializeField] private Vector3 _offset;

    private void Start()
    {
      transform.position = GameObject.FindGameObjectWithTag("Player").transform.position + _offset;
    }
}
