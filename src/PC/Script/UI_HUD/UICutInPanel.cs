using UnityEngine;
using LANVAREX;

public class UICutInPanel : UIPanelBase
{
    bool            m_isDisAppear;
    TweenScale      m_TweenScale;
    TweenAlpha      m_TweenAlpha;

    public override void Init()
    {
        base.Init();

        m_TweenScale        = GetComponent<TweenScale>();
        m_TweenAlpha        = GetComponent<TweenAlpha>();
        
  
        UISprite cutInSprite= GetComponent<UISprite>();
        cutInSprite.spriteName = string.Format("{0}_cutin", Singleton<PlayerAccountManager>.instance.SelectCharSpriteName);

        // Monster Movement 중지
        Immortal<MonsterMananger>.instance.AllAnimationStop();

        switch (Singleton<DataManager>.instance.GETGameMode)
        {
            case GameMode.Infinity:
                break;

            default:
                //bullet은 어차피 터질 것이니까,  그렇다면 barricade만 멈추면 된다.
                Immortal<BarricadeManager>.instance.AllAnimationStop();

                break;
        }
      
        // Item Movement 중지 ( 무조건 먹게 해야 하니까 )
        Immortal<ItemManager>.instance.AllAnimationStop();

        // 필살기 모드 ON 필수!!
        Immortal<InGamePlayManager>.instance.GETIsSuperAttackState = true;

        if (Immortal<InGamePlayManager>.instance.GETBoss)
        {
            // 보스들은 필살기 Change State 시작!
            UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GETBoss, "ReceiveSuperAttackBegin");
        }
    }

    public override void PanelEventStop()
    {
        base.PanelEventStop();

        // 튀어나오기 끝내고 사라지기!
        m_TweenScale.PlayReverse();
    }

    public void ScaleEndEvent()
    {
        float        fDisappearSec = 0.2f;            //디스어피어 완료 시간

        if (m_isDisAppear)               //디스어피어 끝!
        {  
            m_TweenAlpha.PlayForward();  //디스어피어 지점
        }
        else                            //튀어나오기 끝!
        {     
            m_isDisAppear          = true;                 // 껏다 켜진지 체크
            m_TweenScale.duration  = fDisappearSec;        // 사라지는데 걸리는 시간      

            // Super Attack 이전에 해야하는 작업. or 시작하기 전 Effect...(Ex> 콤보 띄우기, 무슨 이펙트 있으면 띄우기, ...)
            Singleton<CommandManager>.instance.Excute(Common.PCStartSuperAttackEffectCommandString);
        }
    }

    public override void AnimationEndSuccess()
    {
        //캐릭터다 필살기 모드로 바꿀 차례
        Singleton<CommandManager>.instance.Excute(Common.PCSuperAttackCommandString);

        base.AnimationEndSuccess();
    }
}
