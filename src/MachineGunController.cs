/*
 * Fires an automatic hitscan weapon while the root Animator's KickHand bool is true, spending one
 * rifle round from CharParameters.inst per tick. Each frame Update copies the round count to
 * PatronsText.patronsCount and lets Switch toggle firing and SpineRotate. Each tick plays the
 * sound, flashes the fire object and casts a 100-unit ray along -right for damage, force, and
 * blood or sparks.
 */
using UnityEngine;

public class MachineGunController : MonoBehaviour
{
	public Transform fire;
	public Transform sparks;
	public Transform blood;
	private float t1 = 0;
	private float intr = 0.1f;
	private AudioSource aud;
	private Animator antr;
	private bool is_on;

	void Start ()
	{
		antr = transform.root.GetComponent<Animator> ();
		aud = GetComponent<AudioSource> ();
	}

	void Update ()
	{
		PatronsText.patronsCount = CharParameters.inst.InventarPatronsVintovka;
		Switch (antr.GetBool ("KickHand"));
		if (!is_on)
			return;
		
		t1 += Time.deltaTime;
		
		// Resetting to 0 rather than subtracting intr drops leftover time, so at most one shot per
		// frame and slightly under ten per second.
		if (t1 > intr) {
			t1 = 0;
			
			if(CharParameters.inst.InventarPatronsVintovka <= 0) return;
			
			CharParameters.inst.InventarPatronsVintovka -= 1;
			
			aud.Stop ();
			aud.Play ();
			
			fire.gameObject.SetActive (true);
			Invoke ("FireOff", 0.1f);
			
			Transform ob = null;
			
			RaycastHit hit;
			Vector3 vstart = transform.position;
			
			if (transform.root.GetComponent <Rigidbody> ()) {
				// Moves the ray start along the firing direction by 1 + speed/5 units, e.g. 3
				// units at speed 10, so the ray begins ahead of a moving shooter.
				vstart -= transform.right + transform.right*transform.root.GetComponent<Rigidbody>().velocity.magnitude/5;
			}
			
			Debug.DrawRay (vstart, -transform.right * 100);
			
			if (Physics.Raycast (vstart, -transform.right, out hit, 100)) {
				if (hit.rigidbody != null) {
					if (hit.rigidbody.transform.root.GetComponent <CharLife> ()) {
						hit.rigidbody.transform.root.GetComponent <CharLife> ().TakeDamage (50, gameObject, 1f);

						ob = Instantiate (blood, hit.point, new Quaternion ());
						Destroy (ob.gameObject, 0.5f);
					}
					
					if (hit.rigidbody == null) {
						Physics.Raycast (vstart, -transform.right, out hit, 101);

					}
					if (hit.rigidbody != null) {
						hit.rigidbody.AddForce ((-transform.right * 1).normalized * 10000);
					}

					print ("Udar");
				}
				// ob is set only when blood spawned, so sparks appear on every other hit,
				// including colliders without a rigidbody.
				if (ob == null) {
					ob = Instantiate (sparks, hit.point, new Quaternion ());
					Destroy (ob.gameObject, 0.3f);
				}
			}
		}
	}
	
	void FireOff ()
	{
		fire.gameObject.SetActive (false);
	}
	
	void Switch (bool bv)
	{
		if (bv == is_on)
			return;

		if (bv)
			On ();
		else
			Off ();
	}
	
	void On ()
	{
		is_on = true;	
		transform.root.GetComponentInChildren<SpineRotate> ().enabled = true;
	}

	void Off ()
	{
		is_on = false;	
		transform.root.GetComponentInChildren<SpineRotate> ().enabled = false;
	}
}
