#region USING
using System;
using UnityEngine;
using LANVAREX;

#endregion

/// <summary>
/// 적군 행동을 컨트롤 하는 베이스 클래스
/// </summary>
public class EnemyBehavior : CharacterBehavior
{
    /// <summary>
    /// 넉백 없는 몬스터 체크
    /// </summary>
    public bool isNotUseKnockBack = false;
    //----------------------------------------------------------------------------------
    //멤버 변수
    //----------------------------------------------------------------------------------
    /// <summary>
    /// 치명타 체크
    /// </summary>
    private bool isCritical;
    /// <summary>
    ///          무기
    ///          </summary>
    private Transform m_Weapon;
    /// <summary>
    /// 데미지 표시
    /// </summary>
    protected bool isDamagedDisplay = true;
    //----------------------------------------------------------------------------------
    //프로퍼티
    //----------------------------------------------------------------------------------
    /// <summary>
    /// 무기를 들고 있는 해당 오브젝트를 리턴
    /// </summary>
    public Transform GetWeapon
    {
        get
        {
            if (m_Weapon == null)
            {
                m_Weapon = transform.FindChild("Weapon");
            }
            return m_Weapon;
        }
    }
    //----------------------------------------------------------------------------------
    //메소드
    //----------------------------------------------------------------------------------
    #region ATTACK DAMAGED
    /// <summary>
    /// 1번 피격 모션 통합
    /// </summary>
    /// <param name="attackDamaged">적에게 공격시 들어온 이벤트</param>
    private bool Attack1Damaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 0, PlayAttack1DamageAction);
    }
    /// <summary>
    /// 1번 피격 모션 호출 함수(오버라이드)
    /// </summary>
    protected virtual void PlayAttack1DamageAction()
    {

    }
    /// <summary>
    /// 2번 피격 모션 통합
    /// </summary>
    /// <param name="attackDamaged">적에게 공격시 들어온 이벤트</param>
    private bool Attack2Damaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 0, PlayAttack2DamageAction);
    }
    /// <summary>
    /// 2번 피격 모션 호출 함수(오버라이드)
    /// </summary>
    protected virtual void PlayAttack2DamageAction()
    {

    }
    /// <summary>
    /// 3번 피격 모션 통합
    /// </summary>
    /// <param name="attackDamaged">적에게 공격시 들어온 이벤트</param>
    private bool Attack3Damaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 1, PlayLastDamagedAction);
    }
    /// <summary>
    /// 3번 피격 모션 호출 함수(오버라이드)
    /// </summary>
    protected virtual void PlayLastDamagedAction()
    {

    }
    /// <summary>
    /// 점프공격1 피격 모션 통합
    /// </summary>
    /// <param name="attackDamaged">적에게 공격시 들어온 이벤트</param>
    private bool Jump1AttackDamaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 1, PlayDamagedJump1Action, true);
    }
    /// <summary>
    /// 점프1 피격 모션 호출 함수(오버라이드)
    /// </summary>
    protected virtual void PlayDamagedJump1Action()
    {

    }
    /// <summary>
    /// 점프2 피격 모션 통합
    /// </summary>
    /// <param name="attackDamaged">적에게 공격시 들어온 이벤트</param>
    private bool Jump2AttackDamaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 1, PlayDamagedJump2Action, true);
    }
    /// <summary>
    /// 점프2 피격 모션 호출 함수(오버라이드)
    /// </summary>
    protected virtual void PlayDamagedJump2Action()
    {

    }
    /// <summary>
    /// 이펙트 피격 모션 통합
    /// </summary>
    /// <param name="attackDamaged">적에게 공격시 들어온 이벤트</param>
    private bool EffectAttackDamaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 1, PlayDamagedEffectAction, true);
    }
    /// <summary>
    /// 이펙트 피격 모션 호출 함수(오버라이드)
    /// </summary>
    protected virtual void PlayDamagedEffectAction()
    {

    }
    /// <summary>
    /// 스킬 피격 모션 통합
    /// </summary>
    /// <param name="attackDamaged">적에게 공격시 들어온 이벤트</param>
    private bool SkillAttackDamaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 1, PlayDamagedSkillAction, true);
    }
    /// <summary>
    /// 스킬 피격 모션 호출 함수(오버라이드)
    /// </summary>
    protected virtual void PlayDamagedSkillAction()
    {

    }

    /// <summary>
    /// 피격 프로세스
    /// </summary>
    /// <param name="attackDamaged">적에게 공격시 들어온 이벤트</param>
    /// <param name="index">소리 인덱스</param>
    /// <param name="funtion">피격시 모션</param>
    protected virtual bool AttackDamagedProcess(int attackDamaged, int index, Action funtion, bool isJump = false)
    {
        if (isLiving && DamageProcess(attackDamaged, index))
        {
            if (GETAnimator != null && GETAnimator.Paused) GETAnimator.Resume();

            if (funtion != null) funtion();
            return true;
        }
        return false;
    }

    private bool DamageProcess(int attackDamaged, int index)
    {
        Singleton<CommandManager>.instance.Excute(PCWeaponBehavior.ViewEffect);

        attackDamaged = PlayDamageSound(attackDamaged, index);
        if (TakeDamaged(attackDamaged)) return true;
        return false;
    }
    #endregion
    private void SetCritical()
    {
        isCritical = true;
    }

    /// <summary>
    /// 피격시 사운드 재생
    /// </summary>
    /// <param name="damagedValue">피해량</param>
    /// <param name="index">소리 인덱스</param>
    /// <returns>피해량</returns>
    protected virtual int PlayDamageSound(int damagedValue, int index)
    {
        var isFailDamage = damagedValue < HorseEventShowEffect.HorseDamage ? true : false;
        if (isFailDamage && isDamagedDisplay) GetDisplayDamaged.GetText.Add( (isCritical ? "Chritical\n" : string.Empty) + damagedValue, Color.red,0.1f);
        if (isCritical)
            Immortal<EffectManager>.instance.ShowEffect( "Public_CutChritical", Immortal<InGamePlayManager>.instance.GETCamera.transform.position, 1.2f);
        isCritical = false;
        return damagedValue;
    }
}
