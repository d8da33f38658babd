using UnityEngine;


/// <summary>
/// 2D배경 스크롤 클래스.
/// </summary>
public class FlowScroll : MonoBehaviour
{
	/// <summary>
	/// The transform.
	/// </summary>
	[HideInInspector]
	public Transform transform;

	/// <summary>
	/// The left cache.
	/// </summary>
	private Vector3 leftCache;
	
	/// <summary>
	/// Awake this instance init.
	/// </summary>
	void Awake()
	{
		transform = base.transform;
		var objBody = base.gameObject.AddComponent<Rigidbody2D>();
		objBody.isKinematic = true;
		
		leftCache = Vector3.left;
	}
	
	/// <summary>
	/// 매프레임 마다 호출.
	/// </summary>
	void Update()
	{
		transform.position += leftCache * LANVAREX.FlowSpeed.flowTranslateSpeed * Time.deltaTime * LANVAREX.FlowSpeed.flowSpeedMultiple;
	}
}
