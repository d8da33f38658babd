/*
 * Base for effect objects that are shown, hidden and possibly pooled. The transform, PoolItem,
 * tk2d animator and tk2d sprite are each looked up on first use and cached. Unity's Awake and
 * Start forward to the virtual AwakeInit and Init, so subclasses set up without overriding Unity
 * messages. ShowEffect activates the object and plays FX through AudioManager. HideEffect hands
 * the object back through PoolItem when one exists, and LateUpdate calls it once the animation
 * stops if m_isAnimationEndHide is set.
 */
using UnityEngine;

public class EffectBase : MonoBehaviour
{

    // 이펙트는 애니며이션이 끝나면 숨김
    public bool m_isAnimationEndHide = false;
    private PoolItem mItem;
    /// <summary>
    /// With no PoolItem component this stays null and GetComponent runs again on each access;
    /// HideEffect then falls back to deactivating the object.
    /// </summary>
    protected PoolItem Pool
    {
        get
        {
            if (mItem == null)
                mItem = GetComponent<PoolItem>();
            return mItem;
        }
        set { mItem = value; }
    }

    private Transform mTran;
    /// <summary>
    /// Hides Component.transform with a cached copy; the setter can point Position at a different
    /// Transform.
    /// </summary>
    public new Transform transform
    {
        get
        {
            if (mTran == null)
                mTran = base.transform;
            return mTran;
        }
        set { mTran = value; }
    }

    public Vector3 Position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    protected tk2dSpriteAnimator mAnimator;
    public virtual tk2dSpriteAnimator Animator
    {
        get
        {
            if (mAnimator == null)
                mAnimator = GetComponent<tk2dSpriteAnimator>();
            return mAnimator;
        }
    }
    private tk2dSprite mSprite;
    public virtual tk2dSprite Sprite
    {
        get
        {
            if (mSprite == null)
                mSprite = GetComponent<tk2dSprite>();
            return mSprite;
        }
    }
    public AudioClip FX;

    #region plz none use

    protected virtual void AwakeInit() { }

    protected virtual void Init() {}

    protected void PlaySound()
    {
        PlaySound(FX);
    }
    protected virtual void PlaySound(AudioClip sound)
    {
        if (sound != null)
        {
            Immortal<AudioManager>.instance.PlaySound(sound);
        }
    }

    public virtual void ShowEffect()
    {
        gameObject.SetActive(true);
        PlaySound();
    }

    public virtual void HideEffect()
    {
        // Unity's bool conversion treats a missing or destroyed PoolItem as absent.
        if (!Pool)
            gameObject.SetActive(false);
        else
            Pool.ActiveObject = false;
    }
    #endregion

    #region Unity Event

    void Awake()
    {
        AwakeInit();
    }

    void Start()
    {
        Init();
    }

    protected virtual void Update() { }

    void LateUpdate()
    {
        // Without a tk2dSpriteAnimator the effect never hides itself here, whatever the flag says.
        if (m_isAnimationEndHide && Animator && !Animator.Playing)
        {
            HideEffect();
        }
    }

    #endregion
}
