// Stand-in for NGUI's widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UI2DSprite, UILabel, UIPanel,
// UIAtlas (with its sprite list) and UIDrawCall. Nothing is drawn: widgets keep their state (colour, alpha,
// depth, size, sprite name, text...) for the game and the host to read.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	/// How often the widget changed since it was made (NGUI would rebuild its geometry).
	public int changeCount { get; private set; }

	public Color color
	{
		get { return mColor; }
		set { if (!mColor.Equals(value)) { mColor = value; MarkAsChanged(); } }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } }
	}

	public int depth
	{
		get { return mDepth; }
		set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } }
	}

	public int width
	{
		get { return mWidth; }
		set { value = Mathf.Max(value, 2); if (mWidth != value) { mWidth = value; MarkAsChanged(); } }
	}

	public int height
	{
		get { return mHeight; }
		set { value = Mathf.Max(value, 2); if (mHeight != value) { mHeight = value; MarkAsChanged(); } }
	}

	public virtual Texture mainTexture { get { return null; } }

	public void MarkAsChanged () { ++changeCount; }

	/// Puts the widget on whole pixels; sprites also take their natural size.
	public virtual void MakePixelPerfect ()
	{
		Vector3 pos = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		MarkAsChanged();
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected float mFillAmount = 1f;

	public Type type
	{
		get { return mType; }
		set { if (mType != value) { mType = value; MarkAsChanged(); } }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { value = Mathf.Clamp01(value); if (mFillAmount != value) { mFillAmount = value; MarkAsChanged(); } }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] protected UIAtlas mAtlas;
	[SerializeField] protected string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); } }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { if (mSpriteName != value) { mSpriteName = value ?? ""; MarkAsChanged(); } }
	}

	/// The atlas entry of the current sprite, if the atlas lists it.
	public UISpriteData GetAtlasSprite () { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }

	public override void MakePixelPerfect ()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && sp.width > 0 && sp.height > 0 && (type == Type.Simple || type == Type.Filled))
		{
			width = sp.width;
			height = sp.height;
		}
	}
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] protected Sprite mSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { if (mSprite != value) { mSprite = value; MarkAsChanged(); } }
	}

	public override Texture mainTexture { get { return mSprite != null ? mSprite.texture : null; } }
}

public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";
	[SerializeField] protected int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set { value = value ?? ""; if (mText != value) { mText = value; MarkAsChanged(); } }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { if (mFontSize != value) { mFontSize = value; MarkAsChanged(); } }
	}
}

public class UIPanel : UIRect
{
	[SerializeField] protected float mAlpha = 1f;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected Vector4 mClipRange = Vector4.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// Clipping rectangle: centre x, centre y, width, height.
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}
}

/// One sprite of an atlas (prefabs list them under the atlas's "spriteList").
[System.Serializable]
public class UISpriteData
{
	public string name = "";
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public Texture texture;

	public UISpriteData GetSprite (string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		for (int i = 0; i < spriteList.Count; ++i)
			if (spriteList[i] != null && spriteList[i].name == name) return spriteList[i];
		return null;
	}

	/// Names of the sprites that start with the prefix, sorted by name (the frames of a sprite animation).
	public List<string> GetListOfSprites (string prefix)
	{
		List<string> list = new List<string>();
		for (int i = 0; i < spriteList.Count; ++i)
		{
			UISpriteData sp = spriteList[i];
			if (sp != null && (string.IsNullOrEmpty(prefix) || sp.name.StartsWith(prefix, System.StringComparison.Ordinal)))
				list.Add(sp.name);
		}
		list.Sort(System.StringComparer.Ordinal);
		return list;
	}
}

public class UIDrawCall : MonoBehaviour
{
	/// NGUI frees its cached draw calls here; nothing is drawn in this stand-in, so there is nothing to free.
	public static void ReleaseAll () { }
}
