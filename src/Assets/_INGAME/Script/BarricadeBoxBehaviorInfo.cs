/*
 * A breakable box barricade. A standing box is a heavy solid collider; a rolling box (nonzero
 * moveSpeed) is a light trigger that damages bodies it touches. Weapon hits, effects and a body
 * named "BoxEvent" break it through CollisionEvent. Breaking reports quest progress, plays the
 * crash sound and crush animation, drops an item or a horse item, and hides the object when the
 * crush ends.
 */
using UnityEngine;

public class BarricadeBoxBehaviorInfo : BarricadeBaseInfo
{
	protected bool isStand = true ;
    private const string horseItemName = "Item_Horse";
    private const string stand = "Stand";
    private const string rolling = "Rolling";
    private const string boxEvent = "BoxEvent";
    private const string takeDamaged = "TakeDamaged";
    private const string dagger = "Dagger";
    private const string crush = "Crush";

    public bool ItemDrop;
	/// <summary>
	/// The huge mass makes a standing box very hard to push, and the tiny mass makes a rolling box
	/// light.
	/// </summary>
	private float StandMass = 1000000f ;
	private float RollingMass = 0.00001f ;

	public bool isHorse ;

    private float BarricadeReceiveDecreaseDamagePercent ;
	
	BarricadeItemController itemController ;
	LANVAREX.InGameItemGetProbability itemInfo;
	
	public override void Initialize()
    {
		base.Initialize();

        BarricadeReceiveDecreaseDamagePercent = Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus.BarricadeReceiveDecreaseDamagePercent;

        rigidbody2D.mass = StandMass;

        itemInfo = Singleton<DataManager>.instance.GetItemByDestroyBarricade(gameObject.name);

	    itemController = GetComponent<BarricadeItemController>() ;

        if(itemController == null)
            itemController = gameObject.AddComponent<BarricadeItemController>();
    }

    public override void ShowObject()
    {
		base.ShowObject();
		
		collider2D.enabled = true ;
		
		// Standing or rolling is worked out again on every show, so mass, trigger mode and
		// animation follow the current moveSpeed.
		isStand = moveSpeed == 0 ;
        rigidbody2D.mass = isStand ? StandMass : RollingMass;
		collider2D.isTrigger = !isStand ;

        TK2DHelper.PlayAnimation(gameObject, isStand ? stand : rolling);
        // Clears any completion callback left from an earlier crush, so the stand or roll clip
        // does not hide the box when it ends.
        Animator.AnimationCompleted = null;
    }
	
	protected override void TriggerEnterEventWeapon(GameObject go)
	{
		CollisionEvent() ;
	}
	
	protected override void TriggerEnterEventBody(GameObject go)
	{
		if(go.gameObject.name == boxEvent)
		{
			CollisionEvent();
		}
		else if(isStand == false)
		{
			// Damage is scaled by the player's percentage stat; for example 100 × 0.8 sends 80.
			go.SendMessage(takeDamaged, m_iDamage * BarricadeReceiveDecreaseDamagePercent, SendMessageOptions.DontRequireReceiver) ;
		}
	}
	
	protected override void TriggerEnterEventObject(GameObject go)
	{
		base.TriggerEnterEventObject(go) ;
		
		ItemBaseStatInfo itemState = go.GetComponent<ItemBaseStatInfo>() ;
		if(itemState != null)
			itemState.StopPosition() ;
	}
	
	protected override void TriggerEnterEventEffect(GameObject go)
	{
        if(go.name.Contains(dagger))
		{
			// Dagger effects are switched off on contact, and the box still breaks.
			go.SetActive(false);
		}
		
		CollisionEvent() ;
	}
	
	protected override void CollisionEvent()
	{
		base.CollisionEvent();

        Singleton<QuestManager>.instance.GlobalQueckCheck((int)QuestIndex.BreakTheBarricadeBox, 1);
        Singleton<QuestManager>.instance.GlobalQueckCheck((int)QuestIndex.CollectATreasureChest, 1);
        // Turning the collider off stops further contacts from breaking the box a second time.
        collider2D.enabled = false;

        Immortal<AudioManager>.instance.PlaySound("BarrelCrash", false);

        TK2DHelper.PlayAnimation(gameObject, crush);
        // HideObject runs only after the crush clip finishes playing.
        Animator.AnimationCompleted = EndCrushAnimation;

        if (!isHorse)
		    Immortal<ItemManager>.instance.GetItemFromBarricade(itemController, itemInfo, gameObject, Position);
        else
            Immortal<ItemManager>.instance.GetItem(horseItemName, Position);
        ItemDrop = false;
	}

    void EndCrushAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        HideObject(false);
    }
}
