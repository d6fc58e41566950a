/*
 * Tilts this transform against the character's velocity while the parent Animator's FlyMode bool
 * is set, and resets its rotation otherwise. Update eases currentX and currentY toward the flight
 * targets or needX/needY, and LateUpdate applies the rotation after animation. Flight orientation
 * begins only once SetAirMode's 0.1 s delay sets onFly.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;

public class TurnHipsInFlyMode : MonoBehaviour
{
	private Animator antr;
	private ThirdPersonCharacter charInst;
	
	private float currentX = 110;
	private float currentY = 180;
	private float needX;
	private float needY;
	private float flyX = 110;
	private float flyY = 180;
	private bool onGround = true;
	private bool onFly = true;
	private bool firstFly;
	private float ratioX = 5;
	
	// Use this for initialization
	void Start ()
	{
		antr = GetComponentInParent<Animator> ();
		charInst = GetComponentInParent<ThirdPersonCharacter> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (firstFly) {
			// With ratioX 5 at 60 fps each frame closes about 8% of the remaining gap, a smooth
			// exponential approach.
			currentX = Mathf.Lerp (currentX, flyX, Time.deltaTime * ratioX);
			currentY = Mathf.Lerp (currentY, flyY, Time.deltaTime * ratioX);
		} else {
			currentX = Mathf.Lerp (currentX, needX, Time.deltaTime * ratioX);
			currentY = Mathf.Lerp (currentY, needY, Time.deltaTime * ratioX);
		}
	}
	
	void LateUpdate ()
	{
		if (antr.GetBool ("FlyMode")) {

			// Until the delayed coroutine sets onFly, no flight orientation is applied.
			if (!onFly) {
				StartCoroutine (SetAirMode ());
			} else {
				onGround = false;

				// On the first flying frame currentX restarts from the current X angle in degrees.
				if (!firstFly) {
					currentX = transform.eulerAngles.x;
					firstFly = true;
				}

				// Looking at position minus velocity points the forward axis opposite the motion.
				transform.LookAt (transform.position - charInst.velocity, Vector3.up);
				transform.Rotate (new Vector3 (currentX, transform.rotation.y, flyY));
			}

		} else {
			transform.rotation = Quaternion.identity;
			onFly = false;

			if (!antr.GetBool ("OnGround")) {
				StartCoroutine (SetGroundMode ());
			}


			if (!onGround && firstFly) {
				firstFly = false;
			}
		}
	}

	IEnumerator SetAirMode ()
	{
		yield return new WaitForSeconds (0.1f);

		onFly = true;
	}

	IEnumerator SetGroundMode ()
	{
		yield return new WaitForSeconds (0.2f);

		onGround = false;
	}
}
