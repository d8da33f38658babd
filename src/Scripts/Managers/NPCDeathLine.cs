/*
 * Trigger component for the event death line: an NPC body or weapon collider that enters it gets
 * its NPC damaged by an amount equal to that NPC's own health.
 */
using UnityEngine;
using LANVAREX;
////////////////////////////////////////////////////////////
//NPC 이벤트맵 DeathLine을 정의하는 컴포넌트입니다.      //
////////////////////////////////////////////////////////////

public class NPCDeathLine : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D npc)
    {
        if (npc == null) return;
        if (npc.gameObject == null) return;
        if (npc.gameObject.layer == LayerNumber.NPCBodyLayer || npc.gameObject.layer == LayerNumber.NPCWeaponLayer)
        {
            NPCBehavior npcBehavior = null;

            // NPCBehavior is looked for on the collider's parent when there is one, otherwise on
            // the collider's own object; a parent without it means nothing happens.
            GameObject bodyObject = npc.transform.parent ? npc.transform.parent.gameObject : null;
            if (bodyObject)
            {
                npcBehavior = bodyObject.GetComponent<NPCBehavior>();
                if (npcBehavior)
                {
                    UtilManager.CallFunctionFromTarget(bodyObject, "TakeDamaged", npcBehavior.GETStatInfo.GetHealth);
                }
            }
            else
            {
                npcBehavior = npc.gameObject.GetComponent<NPCBehavior>();
                if (npcBehavior)
                {
                    UtilManager.CallFunctionFromTarget(npc.gameObject, "TakeDamaged", npcBehavior.GETStatInfo.GetHealth);
                }
            }
        }
    }
}
