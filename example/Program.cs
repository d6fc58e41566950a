/*
 * Plays the spy quest as a console run: it builds a player with a machine gun, two HUD texts, a
 * target with health and a sphere collider, a quest object and a spy that walks a two-point path.
 * It then steps the engine at 60 frames a second until GTAQuestSystem reports an outcome. Each
 * frame places the player and sets KickHand before the step, so the scripts see that frame's
 * input, and every 30 frames it prints a status line.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The example scene, built in code as a Unity scene would hold it; the loop below does the
// engine's part and moves the player as a user would.
class Program
{
    static void Main()
    {
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharParameters>().InventarPatronsVintovka = 2;
        player.AddComponent<Rigidbody>();
        Animator playerAnimator = player.AddComponent<Animator>();
        new GameObject("Spine").AddComponent<SpineRotate>().transform.SetParent(player.transform);
        GameObject gun = new GameObject("MachineGun");
        // As children of the player, the gun and the spine move with it each time the player is
        // placed.
        gun.transform.SetParent(player.transform);
        gun.AddComponent<AudioSource>();
        MachineGunController machineGun = gun.AddComponent<MachineGunController>();
        machineGun.fire = new GameObject("Fire").transform;
        machineGun.sparks = new GameObject("Sparks").transform;
        machineGun.blood = new GameObject("Blood").transform;

        Text ammo = new GameObject("AmmoText").AddComponent<Text>();
        ammo.gameObject.AddComponent<CurKnifeCount>().type = "ak47";
        Text patrons = new GameObject("PatronsText").AddComponent<Text>();
        patrons.gameObject.AddComponent<PatronsText>();

        CharLife target = new GameObject("Target").AddComponent<CharLife>();
        target.gameObject.AddComponent<Rigidbody>();
        // This radius-1 sphere at x = -10 is the only collider Physics.Raycast can hit here, and
        // its Rigidbody comes from the same object.
        target.gameObject.AddComponent<SphereCollider>().radius = 1;
        target.transform.position = new Vector3(-10, 0, 0);

        new GameObject("Quest").AddComponent<BaseQuest>();
        GameObject spy = new GameObject("Spy");
        spy.transform.position = new Vector3(15, 0, 0);
        // If speed stays at its default of 3, the spy needs 10 / 3 ≈ 3.3 s to reach (25, 0, 0) and
        // √125 / 3 ≈ 3.7 s more to reach (35, 0, 5).
        spy.AddComponent<RunningToPath>().points = new[] { Point(25, 0), Point(35, 5) };
        spy.AddComponent<AICharacter>();
        spy.AddComponent<Animator>();
        spy.AddComponent<QuestSpyToNPC>();

        bool? result = null;
        GTAQuestSystem.OnQuestCompleted += state => result = state;
        for (int frame = 1; result == null; frame++)
        {
            // Follows 15 units behind the spy, but falls behind from 3 to 5 seconds, and fires a
            // short burst at the start of each second.
            float behind = Time.time > 3 && Time.time < 5 ? 32 : 15;
            player.transform.position = spy.transform.position - new Vector3(behind, 0, 0);
            // KickHand holds on frames whose number mod 60 is 0 to 7, which is eight frames, or
            // about 0.13 s, in each second.
            playerAnimator.SetBool("KickHand", frame % 60 < 8);
            Engine.Step(1 / 60f);
            if (frame % 30 == 0)
            {
                // When no timer is active this is null, the implicit bool gives false and the
                // message column stays empty.
                TimerCloseQuest timer = Object.FindObjectOfType<TimerCloseQuest>();
                Console.WriteLine("{0,4:0.0}s  ak47 {1}  patrons {2}  target health {3}  spy message \"{4}\"  distance {5:0.0}",
                    Time.time, ammo.text, patrons.text, target.health,
                    timer ? timer.transform.root.GetComponentInChildren<Text>().text : "", Object.FindObjectOfType<Slider>().value);
            }
        }
        Console.WriteLine("Spy quest completed: " + (result.Value ? "success" : "failure"));
    }

    static Transform Point(float x, float z)
    {
        Transform point = new GameObject("Point").transform;
        point.position = new Vector3(x, 0, z);
        return point;
    }
}
