/*
 * Base behaviour for UI panels. Awake runs Awake_Init, which for popup panels loads a darkened
 * background sprite and wires its click to PopupClose, which hides the panel. Start then runs
 * Init, and subclasses override these virtual hooks. AnimationEndSuccess destroys the panel
 * object.
 */
using UnityEngine;

//모든 UI 최상위 패널
public class UIPanelBase : MonoBehaviour
{
    public bool isPopUpPanel;   //팝업 판단
    protected GameObject popUpBlackTexture;     //팝업 바탕화면 지정

    private Transform mTran;

    public bool bQuit;  // 게임 강제종료시

	public bool bAllHide = true;	//false 일 경우 전체 숨김해제.

    public float baseBgAlpha = 0.6f; //popUp 배경 알파값
    public int baseDepth = -1;

    /// <summary>
    /// Caches base.transform in mTran on first read and hides the inherited property.
    /// </summary>
    public Transform transform
    {
        get
        {
            if (mTran == null)
            {
                mTran = base.transform;
            }
            return mTran;
        }
    }

    void Awake()
    {
        Awake_Init();
    }

    virtual public void Awake_Init()
    {
        if(isPopUpPanel)
        {
            popUpBlackTexture = SetBG(baseBgAlpha, baseDepth);
        }

        // Tests the field, not isPopUpPanel, so any background already assigned also gets the
        // click-to-close handler.
        if(popUpBlackTexture != null)
        {
            UIEventListener.Get(popUpBlackTexture).onClick = PopupClose;
        }
    }

    protected GameObject SetBG(float alpha = 0.6f, int depth = -1)
    {
        GameObject obj = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.NGUIResourcesPath.NGUIBlurPath,gameObject);
        UISprite sp = obj.GetComponent<UISprite>();
        sp.depth = depth;
        // Scaling black by alpha keeps the colour black and sets the alpha, e.g. 0.6 gives (0, 0,
        // 0, 0.6).
        sp.color = Color.black * alpha;

        if(obj != null)
            return obj;
        return null;
    }

    virtual protected void PopupClose(GameObject go)
    {
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        Init ();
    }

    virtual public void Init()
    {
    }
    virtual public void OnDestroy()
    {

    }
    virtual public void PanelEventStart()
    {
        gameObject.SetActive(true);
    }
    virtual public void PanelEventStop()
    {

    }

    virtual public void AnimationEndSuccess()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    void ApplicationQuit()
    {
        bQuit = true;
    }
}
