/*
 * Base for map pickups: a trigger contact calls GetItem, which hides the object, and subclasses
 * extend GetItem after calling the base. The pickup's value is read from the item table on
 * Initialize. StopPosition pins the object so Update scrolls it left by the flow speed instead of
 * running the base motion, until ShowObject clears the flag.
 */
using UnityEngine;

using LANVAREX;
 
public class ItemBaseStatInfo : MapObjectInfo {

	// 아이템
	protected int m_iAddValue;

    private bool isStop;

    private Vector3 currentPos;

    // 초기화
    public override void Initialize()
    {
       
        base.Initialize();       

        // 아이템 정보
        ItemInfo itemInfo = Singleton<DataManager>.instance.GetItemInfo(gameObject.name.Replace("Item_", string.Empty));

        // The table key is the object name with "Item_" removed; a name with no entry leaves
        // m_iAddValue unchanged.
        if (itemInfo != null)
        m_iAddValue = itemInfo.miValue[1];
    }
	
	// 보여지기 타이밍
	public override void ShowObject()
	{
		// 부모 보여지기 타이밍 호출
		base.ShowObject();

        isStop = false;
	}
	
	// 충돌시 이벤트 처리
    protected override void TriggerEnterEventBody(GameObject go)
	{
        GetItem();
	}
	
	// 아이템 습득함 수행
	protected virtual void GetItem()
	{
		// 습득한 아이템은 보여주지 않음.
		HideObject(true);
	}

    protected override void Update()
    {
        if (isStop)
        {
            // Each frame x moves left by speed times frame time times multiplier, while y is kept
            // as it is.
            currentPos.x -= FlowSpeed.flowTranslateSpeed * Time.deltaTime * FlowSpeed.flowSpeedMultiple;
            Position = (Vector3.right * currentPos.x) + (Vector3.up * Position.y);
        }
        else
            base.Update();
    }

    public virtual void StopPosition()
    {
        if (!isStop)
        {
            isStop = true;
            currentPos = transform.position;
        }
    }
	
}
