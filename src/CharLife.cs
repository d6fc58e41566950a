/*
 * Keeps health, starting at 100, which TakeDamage lowers by the damage given, even below zero.
 */
using UnityEngine;

public class CharLife : MonoBehaviour
{
    public float health = 100;

    public void TakeDamage(float damage, GameObject attacker, float force)
    {
        health -= damage;
    }
}
