// Stand-in for 2D Toolkit's sprites: tk2dBaseSprite / tk2dSprite / tk2dTiledSprite (collection, sprite id, colour,
// scale, flips, sorting order; nothing is drawn), tk2dSpriteCollectionData (the named sprite definitions and materials
// of a collection) and tk2dSpriteDefinition. In a prefab a sprite is
//   { "type": "tk2dSprite", "fields": { "collection": "", "spriteId": 0, "color": [1,1,1,1], "scale": [1,1,1], "sortingOrder": 0 } }
// and a collection { "type": "tk2dSpriteCollectionData", "fields": { "spriteDefinitions": [ { "name": "Hero_Run01" } ] } }.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
	public enum ColliderType { Unset, None, Box, Mesh, Custom }

	public string name = "";
	public Vector3[] boundsData = new Vector3[0];			// [0] centre, [1] size
	public Vector3[] untrimmedBoundsData = new Vector3[0];	// the same, before trimming
	public ColliderType colliderType;
	public Vector3[] colliderVertices = new Vector3[0];
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Material[] materialInsts = new Material[0];

	// Like 2D Toolkit: an unknown name gives the first sprite.
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
			{
				return i;
			}
		}
		return 0;
	}

	public tk2dSpriteDefinition GetSpriteDefinition(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
			{
				return spriteDefinitions[i];
			}
		}
		return null;
	}

	// The textures of a collection are placeholders here: there is nothing to free.
	public void UnloadTextures()
	{
	}
}

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int sortingOrder;

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
		set { collection = value; }
	}

	public int SortingOrder
	{
		get { return sortingOrder; }
		set { sortingOrder = value; }
	}

	public bool FlipX
	{
		get { return scale.x < 0f; }
		set { scale.x = value ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x); }
	}

	// The definition shown now, or null when the collection has no such sprite.
	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (collection == null || spriteId < 0 || spriteId >= collection.spriteDefinitions.Length)
			{
				return null;
			}
			return collection.spriteDefinitions[spriteId];
		}
	}

	public int GetSpriteIdByName(string name)
	{
		return collection != null ? collection.GetSpriteIdByName(name) : 0;
	}

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
		UpdateCollider();
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		if (newCollection != null)
		{
			collection = newCollection;
		}
		spriteId = newSpriteId;
		UpdateCollider();
	}

	void Awake()
	{
		UpdateCollider();
	}

	// As 2D Toolkit does on a sprite change: the definition's box (centre, half extents) becomes the object's
	// BoxCollider2D, a definition without a collider switches it off, an unset one leaves it alone.
	void UpdateCollider()
	{
		tk2dSpriteDefinition def = CurrentSprite;
		BoxCollider2D box = def != null && def.colliderType != tk2dSpriteDefinition.ColliderType.Unset ? GetComponent<BoxCollider2D>() : null;
		if (box == null)
		{
			return;
		}
		box.enabled = def.colliderType == tk2dSpriteDefinition.ColliderType.Box && def.colliderVertices.Length >= 2;
		if (box.enabled)
		{
			box.offset = new Vector2(def.colliderVertices[0].x, def.colliderVertices[0].y);
			box.size = new Vector2(def.colliderVertices[1].x * 2f, def.colliderVertices[1].y * 2f);
		}
	}

	// Rebuilds the mesh in 2D Toolkit; there is no mesh here.
	public void ForceBuild()
	{
	}

	// The sprite's bounds in local space (from its definition, scaled), as 2D Toolkit gives them.
	public Bounds GetUntrimmedBounds()
	{
		tk2dSpriteDefinition def = CurrentSprite;
		if (def == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Vector3[] data = def.untrimmedBoundsData.Length >= 2 ? def.untrimmedBoundsData : def.boundsData;
		if (data.Length < 2)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Vector3 center = new Vector3(data[0].x * scale.x, data[0].y * scale.y, data[0].z * scale.z);
		Vector3 size = new Vector3(Mathf.Abs(data[1].x * scale.x), Mathf.Abs(data[1].y * scale.y), Mathf.Abs(data[1].z * scale.z));
		return new Bounds(center, size);
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTiledSprite : tk2dBaseSprite
{
}
