// Stand-in for NGUI's value bars and layout: UIProgressBar (value 0..1 shown as the foreground sprite's fill,
// onChange, moved by a drag on the bar), UISlider, UIScrollBar, and UITable (Reposition lays the active children out in a
// grid by their widgets' size).
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	public Transform thumb;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			value = Mathf.Clamp01(value);
			if (mValue == value) return;
			mValue = value;
			ForceUpdate();

			if (current == null)
			{
				current = this;
				try { EventDelegate.Execute(onChange); }
				finally { current = null; }
			}
		}
	}

	void Start () { ForceUpdate(); }

	/// NGUI's drag on the bar: the value moves by the drag's share of the bar's length (the foreground's full width).
	void OnDrag (Vector2 delta) { value += delta.x / foregroundWidget.width; }

	/// Shows the value: the foreground sprite is filled that far.
	public void ForceUpdate ()
	{
		UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
		if (sprite != null) sprite.fillAmount = mValue;
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }

	/// Children per row; 0 puts them all in one row.
	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	/// Order children by name rather than by their place under the table.
	public bool sorted = false;
	public bool hideInactive = true;

	List<Transform> GetChildList ()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	/// Size of a child: its largest widget, if it has any.
	static Vector2 SizeOf (Transform t)
	{
		Vector2 size = Vector2.zero;
		UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i)
		{
			size.x = Mathf.Max(size.x, widgets[i].width);
			size.y = Mathf.Max(size.y, widgets[i].height);
		}
		return size;
	}

	/// Lays the children out in rows and columns, each cell as wide as its column and as tall as its row, centred in it.
	public void Reposition ()
	{
		List<Transform> children = GetChildList();
		int count = children.Count;
		if (count == 0) return;

		int cols = columns > 0 ? columns : count;
		int rows = (count + cols - 1) / cols;
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		Vector2[] sizes = new Vector2[count];

		for (int i = 0; i < count; ++i)
		{
			sizes[i] = SizeOf(children[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], sizes[i].x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], sizes[i].y);
		}

		float sign = direction == Direction.Down ? -1f : 1f;
		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols; ++c)
			{
				int i = r * cols + c;
				if (i >= count) break;
				Transform t = children[i];
				Vector3 pos = t.localPosition;
				pos.x = x + padding.x + colWidth[c] * 0.5f;
				pos.y = sign * (y + padding.y + rowHeight[r] * 0.5f);
				t.localPosition = pos;
				x += colWidth[c] + padding.x * 2f;
			}
			y += rowHeight[r] + padding.y * 2f;
		}
	}
}
