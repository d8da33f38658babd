// Stand-in for Tasharen's HUD Text add-on for NGUI: HUDText (floating damage/heal texts: each Add shows an entry that
// stays for its time, then fades out over fadeTime; numbers of one colour added while the last such entry still
// stays are summed into it), HUDRoot (HUDRoot.go, the object the HUD texts live under) and UIFollowTarget (keeps its
// object over a world-space target). Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	class Entry
	{
		public float time;
		public float stay;
		public float number;
		public bool isNumber;
		public Color color;
	}

	public float fadeTime = 1f;

	List<Entry> entries = new List<Entry>();

	public void Add(object obj, Color c, float stayDuration)
	{
		if (!enabled)
		{
			return;
		}
		float now = Time.realtimeSinceStartup;
		bool isNumber = obj is int || obj is float || obj is double || obj is long;
		if (isNumber)
		{
			float value = System.Convert.ToSingle(obj);
			for (int i = entries.Count - 1; i >= 0; i--)
			{
				Entry old = entries[i];
				if (old.isNumber && old.color == c && now < old.time + old.stay)
				{
					old.number += value;
					old.time = now;
					return;
				}
			}
		}
		Entry e = new Entry();
		e.time = now;
		e.stay = stayDuration;
		e.color = c;
		e.isNumber = isNumber;
		if (isNumber)
		{
			e.number = System.Convert.ToSingle(obj);
		}
		entries.Add(e);
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		for (int i = entries.Count - 1; i >= 0; i--)
		{
			Entry e = entries[i];
			float fade = now - e.time - e.stay;
			if (fade > 0f)
			{
				e.color.a = Mathf.Clamp01(1f - fade / fadeTime);
			}
			if (fade >= fadeTime)
			{
				entries.RemoveAt(i);
			}
		}
	}

	void OnDisable()
	{
		entries.Clear();
	}
}

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake()
	{
		go = gameObject;
	}

	void OnDestroy()
	{
		if (go == gameObject)
		{
			go = null;
		}
	}
}

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;

	void LateUpdate()
	{
		if (target != null)
		{
			transform.position = target.position;
		}
	}
}
