/*
 * Deactivates any object named Horse on the player body layer that enters this trigger, and
 * ignores all other objects.
 */
using UnityEngine;

public class HorseRemove : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer != LANVAREX.LayerNumber.PCBodyLayer)
        {
            return;
        }

        if(other.gameObject.name == "Horse")
        {
            other.gameObject.SetActive(false);
        }
    }
}
