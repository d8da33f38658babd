/*
 * Turns this object into a thin vertical trigger that removes pooled items it touches. Start adds
 * a Rigidbody2D and BoxCollider2D if they are missing and sets them up. OnTriggerEnter2D then
 * deactivates any object whose name contains Item_ and that has a PoolItem.
 */
using UnityEngine;

public class BossCoinDestroy : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (!GetComponent<Rigidbody2D>())
        {
            gameObject.AddComponent<Rigidbody2D>();
        }

        if (!GetComponent<BoxCollider2D>())
        {
            gameObject.AddComponent<BoxCollider2D>();
        }

        Rigidbody2D rigid = GetComponent<Rigidbody2D>();

        if (rigid)
        {
            // No gravity and no rotation. Continuous collision detection keeps fast items from
            // passing through between physics steps.
            rigid.gravityScale = 0.0f;
            rigid.fixedAngle = true;
            rigid.interpolation = RigidbodyInterpolation2D.Interpolate;
            rigid.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        }

        BoxCollider2D box2d = GetComponent<BoxCollider2D>();

        if (box2d)
        {
            box2d.isTrigger = true;
            // A box 0.0001 wide and 20 tall, centred on the object, so in practice a vertical line
            // that catches items anywhere along its height.
            box2d.size = (Vector3.right) * 0.0001f + Vector3.up * 20.0f;
            box2d.center = Vector3.zero;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other == null)
        {
            return;
        }

        if (other.gameObject == null)
        {
            return;
        }

        if (other.gameObject.name.Contains("Item_"))
        {
            PoolItem poolScript = other.gameObject.GetComponent<PoolItem>();

            if (poolScript)
            {
                poolScript.ActiveObject = false;
                poolScript.gameObject.SetActive(false);
            }
        }
    }
}
