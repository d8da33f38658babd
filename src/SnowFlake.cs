/*
 * One flake of the ice skill, with movement states checked each Update. After Active it spreads
 * outward along its angle for m_fWaitTime, and after Shot it homes on a target. It returns to its
 * saved local position when the target dies, deactivates or is destroyed. Shot is refused while
 * spreading. On hiding, the flake reattaches to its original parent and sends it messages so the
 * parent can free the target and check whether the skill is done.
 */
using UnityEngine;

public class SnowFlake : EffectDamageBase
{
    private CharacterStatInfo m_TargetInfo;

    private Transform m_Parent;

    private Transform m_TargetTran;

    private Vector3 m_vecAngle;

    private Vector3 m_BeforeLocalPosition;

    private float m_fSumTime;

    private float m_fWaitTime;

    private float m_fSpeed;

    private int m_index = 0;

    private bool m_isAroundRotate;

    private bool m_isBeforePosition;

    private bool m_isTargeting;

    private GameObject mGo;

    public float m_LightAlphaTime = 1f;

    public float m_MoveSpeed = 1f;

    // 라이트 이펙트
    public tk2dSprite m_LightEffect;

    public bool IsTargeting
    {
        get { return m_isTargeting; }
    }

    /// <summary>
    /// Hides the inherited gameObject with a cached lookup used by Start and Active.
    /// </summary>
    public new GameObject gameObject
    {
        get
        {
            if (mGo == null)
            {
                mGo = base.gameObject;
            }
            return mGo;
        }
    }

    private void Start()
    {
        // Flakes stay inactive until Active is called; the parent captured here is where every
        // message is sent.
        gameObject.SetActive(false);

        m_Parent = transform.parent;

        m_isHide = true;
    }

    private void LightOn()
    {
        // LightOn and LightOff pass each other's names to the fade helpers, alternating the
        // light's alpha; Hide stops the sprite's coroutines and resets its colour.
        TK2DHelper.SpriteAddAlpha(m_LightEffect, m_LightAlphaTime, "LightOff");
    }

    private void LightOff()
    {
        TK2DHelper.SpriteSubAlpha(m_LightEffect, m_LightAlphaTime, "LightOn");

    }

    public override void Hide()
    {
        m_LightEffect.color = Color.white;
        m_LightEffect.StopAllCoroutines();
        m_isBeforePosition = false;
        m_isTargeting = false;
        transform.parent = m_Parent;
        // 발사 횟수 파악 메서드
        m_Parent.SendMessage("HideCheck", m_index, SendMessageOptions.DontRequireReceiver);

        if (m_TargetTran)
        {
            m_Parent.SendMessage("RemoveTarget", m_TargetTran, SendMessageOptions.DontRequireReceiver);
        }
        m_TargetTran = null;
        m_TargetInfo = null;
        base.Hide();
    }

    public void Active(float angle, float waitTime, float speed)
    {
        // LineAngle을 기준으로 뿌리게됨 이떄 값은 forward로 Rotate
        m_vecAngle = Vector3.forward * angle;

        // 누위치 해 있는 시간
        m_fWaitTime = waitTime;

        // 이동하는 스피드
        m_fSpeed = speed;

        // Transform 변경
        transform.localPosition = Vector3.zero;

        // Rotate 시작
        m_isAroundRotate = true;

        // 활성화
        gameObject.SetActive(true);

        // 발광 종료
        LightOff();
    }

    public bool Shot(Transform target, int damage, int index, Vector2 velocity, CharacterStatInfo info)
    {
        // Refused while still spreading; the parent counts a shot only when this returns true.
        if (m_isAroundRotate)
        {
            // 원했던 위치로 이동하지 않았다면
            return false;
        }

    
        Immortal<AudioManager>.instance.PlaySound("IceSnowLadiesIceThrow");

        m_isBeforePosition = false;

        // Saved so the flake can return here if the target is lost.
        m_BeforeLocalPosition = transform.localPosition;

        // 부모 값 삭제
        transform.parent = null;

        // 발사 횟수
        m_index = index;

        // 해당 데미지 넣기
        m_TargetTran = target;

        // Target 체력 체크용
        m_TargetInfo = info;

        // 이펙트 Active
        m_isTargeting = true;

        SetDamage(damage, false, velocity);

        return true;
    }

    protected override void Update()
    {
        // Homing continues only while the target exists, is alive and is active.
        if (m_isTargeting && m_TargetTran && !m_TargetInfo.IsDie && m_TargetInfo.gameObject.activeSelf)
        {
            // Adjust 및 Object 쪽으로 이동
            Move();
        }
        else if (m_isTargeting || m_isBeforePosition)
        {
            if (m_isTargeting)
            {
                // 새로 조정
                m_isTargeting = false;
                m_isBeforePosition = true;
                transform.parent = m_Parent;
                m_Parent.SendMessage("NotDamageCount");
            }

            float degrees = MathHelper.GetDegrees(m_BeforeLocalPosition, transform.localPosition);
            transform.localPosition += GetMovePos(degrees) * m_MoveSpeed * Time.deltaTime;

            // The return ends once the flake is within 1 unit of its saved position.
            if (Vector3.Distance(m_BeforeLocalPosition, transform.localPosition) < 1)
            {
                m_isBeforePosition = false;
            }
        }

        if (m_isAroundRotate)
        {
            // 기본 Positon을 가져옴
            Matrix4x4 mat = Matrix4x4.identity;

            // Rotate 이동
            mat.SetTRS(Vector3.zero, Quaternion.Euler(m_vecAngle), Vector3.one);

            // Vector up 방향에 대하여 Mat에 담은 회전 값을 적용한 mulv3 뽑아냄
            Vector3 dir = mat.MultiplyVector(Vector3.up);

            // 방향 설정
            dir.Normalize();

            // 가고자 하는 방향으로 이동
            transform.position += dir * Time.deltaTime * m_fSpeed;

            // 대기시간 확인
            m_fSumTime += Time.deltaTime;

            // The spread ends after m_fWaitTime, and the timer is reset for the next Active.
            if (m_fSumTime >= m_fWaitTime)
            {
                m_fSumTime = 0;
                m_isAroundRotate = false;
            }
        }
    }

    protected override void DamageBeforeProcess(Transform target)
    {
        base.DamageBeforeProcess(target);
        // Each hit target is also sent SetSnowBallMustDie; targets without that method ignore it.
        target.SendMessage("SetSnowBallMustDie", SendMessageOptions.DontRequireReceiver);
    }

    private void Move()
    {
        float degrees = MathHelper.GetDegrees(m_TargetTran.position, transform.position);
        transform.position += GetMovePos(degrees) * m_MoveSpeed * Time.deltaTime;
    }

    private Vector3 GetMovePos(float r)
    {
        // Turns a degree value into a unit direction: 0 gives (0, 1), straight up, and 90 gives
        // (1, 0), to the right.
        float radian = (90 - r) * Mathf.PI / 180;
        Vector3 dir = Vector3.zero;
        dir.x = Mathf.Cos(radian);
        dir.y = Mathf.Sin(radian);

        return dir;
    }
}
