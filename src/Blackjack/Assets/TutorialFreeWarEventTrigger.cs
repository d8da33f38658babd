/*
 * Sets isFreeWarEventTrigger once, when a collider on the player body layer enters this 2D
 * trigger.
 */
using UnityEngine;

/// <summary>
/// 튜토리얼에서 사용하는 프리워 이야기 시작 트리거
/// </summary>
public class TutorialFreeWarEventTrigger : Immortal<TutorialFreeWarEventTrigger>
{
    public bool isFreeWarEventTrigger;
    
    protected override void AwakeInit()
    {
        isUseDontDestroyOption = false;
        base.AwakeInit();
    }

    void OnTriggerEnter2D( Collider2D other )
    {
        // Once the flag is set, later entries are ignored; nothing here clears it.
        if (other == null || isFreeWarEventTrigger)
            return;

        if (other.gameObject.layer == LANVAREX.LayerNumber.PCBodyLayer)
        {
            isFreeWarEventTrigger = true;
        }
    }
}
