/*
 * Lazily builds a floating damage-text label. The first read of GetText finds a child named
 * DisplayDamagedPivot to use as the target, places the label prefab under HUDRoot when needed, and
 * attaches a UIFollowTarget so the label tracks that pivot.
 */
using UnityEngine;

public class DisplayDamaged : MonoBehaviour 
{
    #region 필드
    private HUDText     mText;

    public Transform    target;
    public GameObject   prefab;

    public GameObject child;
    #endregion
    #region 프로퍼티
    public HUDText GetText
    {
        get
        {
            if (mText == null)
            {
                Set();
            }
            return mText;
        }
    }
    #endregion

    void Set()
    {
        if (target == null)
        {
            for (int iCount = 0; iCount < gameObject.transform.childCount; iCount++)
            {
                if (gameObject.transform.GetChild(iCount).name == "DisplayDamagedPivot")
                {
                    target = gameObject.transform.GetChild(iCount);
                    break;
                }
            }
        }

        // With no HUD root, the component removes itself, and GetText returns null.
        if (HUDRoot.go == null)
        {
            Destroy(this);
            return;
        }

        // If the prefab already sits beside HUDRoot, the existing child field is used instead of
        // adding a new one.
        if (prefab.transform.parent != HUDRoot.go.transform.parent)
        {
            child = NGUITools.NotInstantiateAddChild(HUDRoot.go, prefab, Vector3.zero);
        }
        mText = child.GetComponentInChildren<HUDText>();
        child.AddComponent<UIFollowTarget>().target = target;
    }
}
