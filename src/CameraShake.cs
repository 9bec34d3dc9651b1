using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public Transform camTransform;

	public float shakeDuration;

	public float shakeAmount = 0.7f;

	public float decreaseFactor = 1f;

	private Vector3 originalPos;

	private void Awake()
	{
		if (camTransform == null)
		{
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
	}

	private void OnEnable()
	{
		originalPos = camTransform.localPosition;
	}

	/// <summary>
	/// Jitters around the rest position until the duration runs out, then goes back to it. After
	/// that, the current position becomes the new rest position.
	/// </summary>
	private void Update()
	{
		if (shakeDuration > 0f)
		{
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			shakeDuration -= Time.deltaTime * decreaseFactor;
			if (shakeDuration <= 0f) camTransform.localPosition = originalPos;
		}
		else
		{
			shakeDuration = 0f;
			originalPos = camTransform.localPosition;
		}
	}
}
