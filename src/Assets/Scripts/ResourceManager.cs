/*
 * Wraps Resources.Load and Instantiate so that asset loading and prefab spawning return null on an
 * exception instead of throwing. A spawned object can be added under a group with NGUITools and
 * given a position and scale before UtilManager.ObjectCloneDestroy is called on it. A static
 * helper hides pooled objects.
 */
using UnityEngine;

public class ResourceManager : Immortal<ResourceManager>
{
    override protected void AwakeInit()
    {
        // Set before base.AwakeInit so the base class reads false when it runs.
        isUseDontDestroyOption = false;

        base.AwakeInit();
    }

    public Object ResourcesLoad(string path)
    {
        try
        {
            return Resources.Load(path);
        }
        catch
        {
            Debug.LogError("Prefab file not found :  " + path);
            return null;
        }
    }

#region Load Prefab

    /// <summary>
    /// Vector3.zero means "leave unchanged" for both pos and scale, so an exact zero position or
    /// zero scale cannot be requested here. If go is null and a non-zero pos is given, the
    /// transform access throws, and LoadPrefap turns that into null.
    /// </summary>
    private GameObject BasicLoasProcess(GameObject go, GameObject Group, Vector3 pos = new Vector3(), Vector3 scale = new Vector3())
    {
        if (Group != null && go != null) 
        {
            NGUITools.NotInstantiateAddChild(Group, go);
        }
   
        if (pos != Vector3.zero)
        {
            go.transform.position = pos;
        }
 
        if (scale != Vector3.zero)
        {
            go.transform.localScale = scale;
        }
   
        UtilManager.ObjectCloneDestroy(go);

        return go;
    }

    public GameObject LoadPrefap(Object original, GameObject Group = null, Vector3 pos = new Vector3(), Vector3 scale = new Vector3())
    {
        try
        {
            // The "as" cast yields null when the instantiated object is not a GameObject.
            return BasicLoasProcess(Instantiate(original) as GameObject, Group, pos, scale);
        }
        catch
        {
            return null;
        }
    }

    public GameObject LoadPrefap(string path, GameObject Group = null, Vector3 pos = new Vector3(), Vector3 scale = new Vector3())
    {
        try
        {
            // The Object overload already catches its own exceptions, so this catch only covers
            // failures outside it.
            return LoadPrefap(ResourcesLoad(path), Group, pos, scale);
        }
        catch
        {
            Debug.LogError("Prefab file not found :  " + path);
            return null;
        }
    }

#endregion

    /// <summary>
    /// go의 Component인 PoolItem을 비활성화합니다.
    /// </summary>
    /// <param name="go"> PoolItem이 포함되있는 GameObject </param>
    static public void HidePoolItem(GameObject go)
    {
        // Null is ignored; otherwise the PoolItem flag, if present, is cleared before the object
        // is deactivated.
        if (go == null)
        {
            return;
        }

        PoolItem pt = go.GetComponent<PoolItem>();
        if (pt) 
        {
            pt.ActiveObject = false;
        }

        go.SetActive(false);
    }
}
