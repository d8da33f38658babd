// Stand-in for the smaller 2D Toolkit parts the game touches: tk2dTextMesh (text and colour; nothing is drawn),
// tk2dCamera (its native resolution), tk2dSpriteAttachPoint (named points, child transforms of the sprite) and
// tk2dStaticSpriteBatcher with its tk2dBatchedSprite entries (position of each batched sprite).
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionWidth = 960;
	public int nativeResolutionHeight = 640;

	public Vector2 NativeResolution
	{
		get { return new Vector2(nativeResolutionWidth, nativeResolutionHeight); }
	}
}

public class tk2dSpriteAttachPoint : MonoBehaviour
{
	public List<Transform> attachPoints = new List<Transform>();

	// The points are children of the sprite; a prefab that lists none gets its children.
	void Awake()
	{
		if (attachPoints.Count == 0)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				attachPoints.Add(transform.GetChild(i));
			}
		}
	}
}

[Serializable]
public class tk2dBatchedSprite
{
	public Vector3 position;
}

public class tk2dStaticSpriteBatcher : MonoBehaviour
{
	public tk2dBatchedSprite[] batchedSprites = new tk2dBatchedSprite[0];
}
