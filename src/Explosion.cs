/*
 * Applies an explosion at this object's position. Each Rigidbody inside the radius is pushed
 * outward and, if it has an ApplyDamageScript, damaged.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	public GameObject explosionFx;
	public GameObject explosionFxSound;

	public float radius = 3;
	public float power = 10;
	public float damgeAmt = 5;

	public void Explode ()
	{
		Vector3 explosionPos = transform.position;

		Collider[] cols = Physics.OverlapSphere(explosionPos, radius);

		foreach (Collider col in cols) 
		{
			if (col.GetComponent<Rigidbody>()) 
			{
				Rigidbody rb = col.GetComponent<Rigidbody>();
				// The effect and the sound are spawned once for each Rigidbody hit, not once per
				// explosion.
				InstantiateExplosionFx();
				InstantiateSound();
				rb.AddExplosionForce(power, explosionPos, radius, 1, ForceMode.VelocityChange);

				if (rb.GetComponent<ApplyDamageScript>())
				{
					if (rb.GetComponent<Health>() && rb.GetComponent<Health>().isCar)
					{
						// Cars take 13 times the damage, so the default 5 becomes 65.
						rb.GetComponent<ApplyDamageScript>().ApplyDamage(damgeAmt * 13);
					}
					else
					{
						rb.GetComponent<ApplyDamageScript>().ApplyDamage(damgeAmt);
					}
				}
			}
		}
	}

	void InstantiateExplosionFx()
	{
		GameObject explosion;
		explosion = Instantiate(explosionFx, transform.position, Quaternion.identity);
		Destroy(explosion, 2);
	}

	void InstantiateSound()
	{
		GameObject soundObj;
		soundObj = Instantiate(explosionFxSound, transform.position, Quaternion.identity);
		Destroy(soundObj, 2);
	}
}
