/*
 * Spawns pooled items from a broken box over several frames. GetBoxItemInfo starts a coroutine
 * that, for each of count items, takes an item by key from the ItemManager pool, activates it at
 * pos, optionally launches it, turns on gravity and shows it.
 */
using UnityEngine;
using System.Collections;

public class BarricadeItemController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    public void GetBoxItemInfo(string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        StartCoroutine(GetBoxItem(key, pos, isRig, count));
    }

    IEnumerator GetBoxItem(string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        int currentIndex = 0;

        while (currentIndex < count)
        {
            PoolItem item = Immortal<ItemManager>.instance.GetBreaksObject(key);
            Immortal<ItemManager>.instance.ActiveObject(item, pos);
            item.transform.position = pos;
            if (isRig)
            {
                // Unity's integer Random.Range excludes its upper bound, so this picks one of
                // Force[0] to Force[3].
                item.rigidbody2D.velocity = Immortal<ItemManager>.instance.Force[Random.Range(0, 4)];
            }
            item.rigidbody2D.gravityScale = 1f;
            item.GetComponent<MapObjectInfo>().ShowObject();

            currentIndex++;
            // Yielding null spawns one item per frame instead of all at once; a count of 0 or less
            // spawns nothing.
            yield return null;
        }
    }
}
