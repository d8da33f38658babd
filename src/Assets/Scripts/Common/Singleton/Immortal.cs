using UnityEngine;

/// <summary>
/// 씬에 하나만 존재하는 MonoBehaviour 매니저.
/// instance 를 처음 부를 때 없으면 자기 이름의 GameObject 를 만들어 붙는다.
/// </summary>
/// <typeparam name="T">본인의 자식 타입</typeparam>
public class Immortal<T> : MonoBehaviour where T : Immortal<T>
{
	private static T mInstance = null;

	/// <summary>
	/// false 면 씬이 바뀔 때 같이 지워진다. base.AwakeInit() 전에 바꿔야 한다.
	/// </summary>
	protected bool isUseDontDestroyOption = true;

	public static T instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType(typeof(T)) as T;

				if (mInstance == null)
				{
					new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return mInstance;
		}
	}

	private void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this as T;
		}
		AwakeInit();
	}

	private void Start()
	{
		Init();
	}

	protected virtual void AwakeInit()
	{
		if (isUseDontDestroyOption)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	protected virtual void Init()
	{
	}

	protected virtual void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}
}
