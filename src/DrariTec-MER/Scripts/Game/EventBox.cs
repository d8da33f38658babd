/*
 * Handles a group of boxes that break on collision. Start preloads a hidden break animation and
 * makes every child a trigger. CollisionDestroyEvent hides the box sprites, plays a sound, a punch
 * effect and the animation, then hides the animation when it completes.
 */
using UnityEngine;

public class EventBox : MonoBehaviour
{
    public bool isTriggerEventStart;

    private GameObject animationBox;
    
    void Start()
    {
        animationBox = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.EventPath + "Stage1_BoxesDestroy", this.gameObject, this.transform.position);
        animationBox.SetActive(false);
                
        // Each child gets a trigger BoxCollider2D, reusing one if it is already there.
        for (int i = 0, count = this.transform.childCount; i < count; i++)
        {
            Transform childTransform = this.transform.GetChild(i);

            if (childTransform)
            {
                BoxCollider2D childBox2d = childTransform.GetComponent<BoxCollider2D>();

                if(childBox2d == null)
                {
                    childBox2d = childTransform.gameObject.AddComponent<BoxCollider2D>();
                }

                childBox2d.isTrigger = true;
            }
        }
    }

    public void CollisionDestroyEvent()
    {
        isTriggerEventStart = true;

        Immortal<AudioManager>.instance.PlaySound("BarrelCrash");

       for (int i = 0; i < this.transform.childCount; i++)
       {
            Transform childTransform = this.transform.GetChild(i);

            // Children whose names contain Destroy keep their color. The rest must have a
            // tk2dSprite and are made fully transparent, not deactivated, so their objects and
            // colliders stay active.
            if (!childTransform.name.Contains("Destroy"))
            {
                childTransform.GetComponent<tk2dSprite>().color = Color.clear;
            }
        }

        animationBox.SetActive(true);
        animationBox.transform.position = this.gameObject.transform.position;

        Immortal<EffectManager>.instance.ShowEffect("Public_Punch", this.transform.position + Vector3.one);
        // Plain assignment replaces any earlier handler, so repeated calls do not stack callbacks.
        // The animator must be on the animation box's first child.
        animationBox.transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().AnimationCompleted = DestroyBoxAnimationEnd;        
    }

    void DestroyBoxAnimationEnd(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        animationBox.SetActive(false);
    }    
}
