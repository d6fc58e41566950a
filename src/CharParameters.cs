/*
 * Holds inventory counts and, in Awake, stores itself in the static inst, so the last instance to
 * wake is the one reached through it.
 */
using UnityEngine;

public class CharParameters : MonoBehaviour
{
    public static CharParameters inst;

    public int InventarKnife;
    public int InventarPatronsPistol;
    public int InventarPatronsShotgun;
    public int InventarPatronsVintovka;
    public int InventarPatronsRockets;
    public int InventarArmor;
    public int InventarAids;
    public int InventarEnergetics;
    public int InventarGrenades;
    public int InventarMolotov;

    void Awake()
    {
        inst = this;
    }
}
