using UnityEngine;

/// <summary>
/// A bomb's countdown (bomb-man monster, explosive barrel). Started by StartTimer; once the hero comes
/// within setDistance (on x) it counts counterTime seconds down on its text mesh, then sends
/// CounterEndEvent to its own object. The text mesh is the first one in its children (the bomb man's
/// "Public_Count"), or a new child when there is none.
/// </summary>
public class CounterTimer : MonoBehaviour
{
	public float counterTime;
	public float setDistance;
	public string CounterEndEvent = "BombManTimeOverEvent";

	private tk2dTextMesh mTextMesh;
	private float remainTime;
	private bool isRunning;
	private bool isCounting;

	public tk2dTextMesh GETTextMesh
	{
		get
		{
			if (mTextMesh == null)
			{
				mTextMesh = GetComponentInChildren<tk2dTextMesh>();
			}
			if (mTextMesh == null)
			{
				GameObject count = new GameObject(LANVAREX.EffectKey.PUBLIC_COUNT);
				count.transform.parent = transform;
				count.transform.localPosition = Vector3.zero;
				mTextMesh = count.AddComponent<tk2dTextMesh>();
			}
			return mTextMesh;
		}
	}

	public void StartTimer()
	{
		remainTime = counterTime;
		isRunning = true;
		isCounting = false;
		GETTextMesh.text = string.Empty;
	}

	void Update()
	{
		if (!isRunning)
		{
			return;
		}

		if (!isCounting)
		{
			PCBehavior player = Immortal<InGamePlayManager>.instance.GetPlayer;
			if (player == null || Mathf.Abs(transform.position.x - player.PositionX) > setDistance)
			{
				return;
			}
			isCounting = true;
		}

		remainTime -= Time.deltaTime;
		if (remainTime > 0f)
		{
			GETTextMesh.text = ((int)System.Math.Ceiling(remainTime)).ToString();
			return;
		}

		isRunning = false;
		GETTextMesh.text = string.Empty;
		if (!string.IsNullOrEmpty(CounterEndEvent))
		{
			gameObject.SendMessage(CounterEndEvent, SendMessageOptions.DontRequireReceiver);
		}
	}
}
