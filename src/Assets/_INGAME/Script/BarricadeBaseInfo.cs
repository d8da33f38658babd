/*
 * Base for barricade map objects. Initialize resolves a damage value from DataManager by
 * XmlParseKey, falling back to the GameObject's name when the key is null or empty. The Collider2D
 * and tk2dSpriteAnimator are looked up lazily and cached.
 */
using UnityEngine;

public class BarricadeBaseInfo : MapObjectInfo
{
	public string XmlParseKey ;
	
	protected int m_iDamage ;

    private Collider2D mCollider2D;
    /// <summary>
    /// Hides the inherited collider2D. A null lookup result is not cached, so the lookup repeats on
    /// the next access.
    /// </summary>
    protected new Collider2D collider2D {
        get
        {
            if(mCollider2D == null)
            {
                mCollider2D = base.collider2D;
            }

            return mCollider2D;
        }
        set
        {
            mCollider2D = value;
        }
    }

    private tk2dSpriteAnimator mAnimator;
    public tk2dSpriteAnimator Animator
    {
        get
        {
            if(mAnimator == null)
                mAnimator = GetComponent<tk2dSpriteAnimator>();

            return mAnimator;
        }
        set
        {
            mAnimator = value;
        }
    }
	
	public override void Initialize()
    {
        base.Initialize();

        if(UtilManager.StringNullCheck(XmlParseKey))
            XmlParseKey = gameObject.name;

        // The key must be final before this call, because subclasses read m_iDamage after
        // base.Initialize.
        m_iDamage = Singleton<DataManager>.instance.GetBarricadeDamage(XmlParseKey);
	}
}
