/*
 * Declares a collision callback whose body does nothing.
 */
using UnityEngine;

public class DestoryerMutant : MonoBehaviour
{
	private void OnCollisionEnter()
	{
	}
}
