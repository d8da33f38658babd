using UnityEngine;

/// <summary>
/// The camera's own shake (boss attacks, horse run). DoShake moves and turns the camera around where it
/// stood: numberOfShakes swings of shakeAmount/rotationAmount scaled by distance, speed swings a second,
/// each swing weaker by decay; then it puts the camera back and calls the callback. DoShake() with no
/// arguments shakes with the fields below until DoCancelShake (numberOfShakes 0 = until cancelled).
/// </summary>
public class _CameraShake : MonoBehaviour
{
	public int numberOfShakes = 0;
	public Vector3 shakeAmount = new Vector3(0.1f, 0.1f, 0f);
	public Vector3 rotationAmount = Vector3.zero;
	public float distance = 1f;
	public float speed = 10f;
	public float decay = 0f;

	private bool isShaking;
	private int shakesLeft;
	private Vector3 currentAmount;
	private Vector3 currentRotation;
	private float amplitude;
	private float swingSpeed;
	private float swingDecay;
	private float phase;
	private bool isScaledTime;
	private System.Action onComplete;
	private Vector3 basePosition;
	private Quaternion baseRotation;

	public bool IsShaking()
	{
		return isShaking;
	}

	public void DoShake()
	{
		DoShake(numberOfShakes, shakeAmount, rotationAmount, distance, speed, decay, 1f, true, null);
	}

	public void DoShake(int shakes, Vector3 amount, Vector3 rotation, float shakeDistance, float shakeSpeed, float shakeDecay, float uiShakeModifier, bool multiplyByTimeScale, System.Action callback)
	{
		if (!isShaking)
		{
			basePosition = transform.localPosition;
			baseRotation = transform.localRotation;
		}

		isShaking = true;
		shakesLeft = shakes;
		currentAmount = amount;
		currentRotation = rotation;
		amplitude = shakeDistance;
		swingSpeed = shakeSpeed;
		swingDecay = Mathf.Clamp01(shakeDecay);
		isScaledTime = multiplyByTimeScale;
		onComplete = callback;
		phase = 0f;
	}

	public void DoCancelShake()
	{
		if (!isShaking)
		{
			return;
		}
		isShaking = false;
		onComplete = null;
		transform.localPosition = basePosition;
		transform.localRotation = baseRotation;
	}

	void LateUpdate()
	{
		if (!isShaking)
		{
			return;
		}

		float delta = isScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
		phase += delta * swingSpeed;
		while (phase >= 1f)
		{
			phase -= 1f;
			amplitude *= 1f - swingDecay;
			if (shakesLeft > 0 && --shakesLeft == 0)
			{
				System.Action callback = onComplete;
				DoCancelShake();
				if (callback != null)
				{
					callback();
				}
				return;
			}
		}

		float swing = Mathf.Sin(phase * Mathf.PI * 2f) * amplitude;
		transform.localPosition = basePosition + currentAmount * swing;
		transform.localRotation = baseRotation * Quaternion.Euler(currentRotation * swing);
	}
}
