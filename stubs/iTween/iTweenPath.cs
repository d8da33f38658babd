// Stand-in for the iTween Visual Path Editor's iTweenPath: a named list of world-space nodes. An enabled path is known
// by its name (any case) to iTweenPath.GetPath, which hands iTween.MoveTo a copy of the nodes.
// In a prefab: { "type": "iTweenPath", "fields": { "pathName": "Path1", "nodes": [[0,5,0], [4,2,0]] } }
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };

	static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	void OnEnable()
	{
		if (!string.IsNullOrEmpty(pathName))
		{
			paths[pathName.ToLower()] = this;
		}
	}

	void OnDisable()
	{
		iTweenPath known;
		if (!string.IsNullOrEmpty(pathName) && paths.TryGetValue(pathName.ToLower(), out known) && known == this)
		{
			paths.Remove(pathName.ToLower());
		}
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path;
		if (requestedName != null && paths.TryGetValue(requestedName.ToLower(), out path) && path != null)
		{
			return path.nodes.ToArray();
		}
		Debug.LogWarning("iTweenPath: no enabled path named " + requestedName);
		return null;
	}
}
