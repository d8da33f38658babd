/*
 * Moves a bit ball projectile that flies at the player, or back to its launcher once the player's
 * weapon strikes it. One of two launch methods starts it. The MK variant may first follow an
 * iTween path. Both then hover, bobbing on a repeating invoke, until BehaviorActionDelay fixes a
 * target 6 units left of the player. Update flies the ball along a curve or a straight line
 * depending on map type. SendDamage shows the explosion and deactivates the object. Flags cleared
 * by AllSwitchInit keep a body hit and a weapon counter mutually exclusive.
 */
using UnityEngine;
using System.Collections.Generic;

public class BitBallBehavior : MonoBehaviour 
{
	private DongTakMKBehavior mkDongTakBehavior = null;

	public int currentWaveCount;

	public float moveSpeedFromBeginMove = 2f;
	public float ToPcMoveSpeedFromPosition = 10f;
	public float curveHeight = 13f;
	public float actionDelay = 1f;
	/// <summary>
	/// Per-wave speeds for bonus maps, indexed by currentWaveCount, which is clamped to the last
	/// entry.
	/// </summary>
	public List<float> flySpeedFromDongTak = new List<float>();

	/// <summary>
	/// Bob range above and below the height recorded when hovering starts, covered at
	/// standMoveSpeed.
	/// </summary>
	public float maxHeight = 1f;
	public float minHeight = 1f;
	public float standMoveSpeed = 1f;

	public float flySpeed = 1f;

	private Vector3 mkHeadPos;

	private Vector3 pcPos;
	private float startTime;

	private float yHeight;

	private int bitBallDamage;

	private bool isGoPC;
	private bool isGoDongTak;

	private bool isTriggerSuccess;
	private bool isCounterSuccess;

	private bool isShowCutEffect;

	private bool isUpMove;
	private bool isDownMove;

	private bool isSuperAttackIn;

	private DongTakBehavior dongTakBehavior;

    private BoxCollider2D bitBallBoxCollider2D;

	private List<float> GETFlySpeedFromDongTak
	{
		get
		{
			if (flySpeedFromDongTak == null)
			{
				flySpeedFromDongTak = new List<float>();
			}
			return flySpeedFromDongTak;
		}
	}

    public BoxCollider2D GETBitBallBoxCollider2D
    {
        get
        {
            if (bitBallBoxCollider2D == null)
            {
                bitBallBoxCollider2D = GetComponent<BoxCollider2D>();
            }
            return bitBallBoxCollider2D;
        }
    }

    #region MK강동탁 전용

    /// <summary>
    /// With an iTweenPath component, the first two path nodes are overwritten and the ball tweens
    /// along the named path, calling ToPcFromPosition on completion. Without one, it starts
    /// hovering at once.
    /// </summary>
    public void BitBallMoveEvent(DongTakMKBehavior mkDongTack, Vector3 beginPos, Vector3 endPos, int damaged)
    {
        mkDongTakBehavior = mkDongTack;
        mkHeadPos = beginPos;
        bitBallDamage = damaged;

        AllSwitchInit();

        if (GetComponent<iTweenPath>())
        {
            GetComponent<iTweenPath>().enabled = true;
            GetComponent<iTweenPath>().nodes[0] = beginPos;
            GetComponent<iTweenPath>().nodes[1] = endPos;
            if (gameObject)
            {
                iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("BitBallShowPath")
                , "speed", moveSpeedFromBeginMove
                , "easetype", iTween.EaseType.linear
                , "oncomplete", "ToPcFromPosition"));
            }
        }
        else
        {
            ToPcFromPosition();
        }
    }

    /// <summary>
    /// Records the return target and return speed and starts hovering; no attack is scheduled here,
    /// so ToPcFromPosition(float) must supply the delay.
    /// </summary>
    public void BitBallmoveEvent(DongTakBehavior dongTack, Vector3 beginPos, float flyingSpeed, int damaged)
    {
        dongTakBehavior = dongTack;
        mkHeadPos = beginPos;
        bitBallDamage = damaged;
        flySpeed = flyingSpeed;

        AllSwitchInit();
        yHeight = transform.position.y;
        isUpMove = true;
        isDownMove = false;

        InvokeRepeating("StandEvent", 0.01f, 0.01f);
    }

    #endregion

    private void AllSwitchInit()
    {
        isSuperAttackIn = false;
        isTriggerSuccess = false;
        isCounterSuccess = false;
        isGoPC = false;
        isGoDongTak = false;
    }

    /// <summary>
    /// Runs every 0.01 s. It rises until y exceeds yHeight + maxHeight, then falls until y drops
    /// below yHeight − minHeight. For example, with yHeight 0 and maxHeight 1, it turns down on the
    /// first tick after y passes 1. Rebuilding the position from x and y sets z to 0.
    /// </summary>
    private void StandEvent()
    {
        if (transform.position.y <= yHeight + maxHeight && isUpMove)
        {
            transform.position = Vector3.right * transform.position.x + Vector3.up * (transform.position.y + (standMoveSpeed * Time.deltaTime));
        }
        else
        {
            isUpMove = false;
            isDownMove = true;
        }


        if (transform.position.y >= yHeight - minHeight && isDownMove)
        {
            transform.position = Vector3.right * transform.position.x + Vector3.up * (transform.position.y - (standMoveSpeed * Time.deltaTime));
        }
        else
        {
            isUpMove = true;
            isDownMove = false;
        }
    }

    /// <summary>
    /// This is the iTween oncomplete target, so its name must keep matching that string. It starts
    /// hovering at the current height and schedules the attack after actionDelay seconds.
    /// </summary>
    public void ToPcFromPosition()
    {
        Invoke("BehaviorActionDelay", actionDelay);
        yHeight = transform.position.y;
        isUpMove = true;
        isDownMove = false;

        InvokeRepeating("StandEvent", 0.01f, 0.01f);
    }

    /// <summary>
    /// Schedules only the attack; hovering must already have been started by a launch method.
    /// </summary>
    public void ToPcFromPosition(float waitDelay)
    {
        Invoke("BehaviorActionDelay", waitDelay);
    }

    /// <summary>
    /// Stops the hover and snapshots a fixed target 6 units toward negative x from the player. It
    /// also records the start time for the curved flight.
    /// </summary>
    private void BehaviorActionDelay()
    {
        CancelInvoke("BehaviorActionDelay");
        CancelInvoke("StandEvent");
        isGoPC = true;

        pcPos = Immortal<InGamePlayManager>.instance.GetPlayer.transform.position;
        pcPos -= Vector3.right * 6f;
        startTime = Time.time;
    }
	
	void Update () 
	{
		if (gameObject != null && gameObject.activeSelf)
		{
			// A dead MK launcher makes the ball explode without dealing damage.
			if (mkDongTakBehavior != null && mkDongTakBehavior.GETStatInfo.GetHealth <= 0)
			{
				Immortal<EffectManager>.instance.ShowEffect("Public_NewExplosion", transform.position, 1f, false, null, null);
				gameObject.SetActive(false);
				return;
			}

            if (GETBitBallBoxCollider2D)
            {
                GETBitBallBoxCollider2D.isTrigger = true;
            }
            else
            {
                GetComponent<BoxCollider2D>().isTrigger = true;
            }
		}

        // While a super attack runs, the hover is cancelled and the ball stays still. On the first
        // frame after the super attack ends, the ball explodes with SendDamage(false) instead of
        // resuming.
        if (!Immortal<InGamePlayManager>.instance.GETIsSuperAttackState)
        {
            if (isSuperAttackIn)
            {
                isSuperAttackIn = false;

                if (gameObject != null && gameObject.activeSelf)
                {
                    SendDamage(false);
                }
                return;
            }

            if (isGoPC)
            {
                switch (Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.MapType)
                {
                    case LANVAREX.StageSelectType.MONSTER_MAP:
                    case LANVAREX.StageSelectType.BOSS_MAP:

                        // The arc's centre lies curveHeight below the midpoint of the ball and
                        // target, so the Slerp between the two centre-relative vectors bulges
                        // upward. fracComplete reaches 1 after ToPcMoveSpeedFromPosition seconds,
                        // so that field acts as a duration: with 10, t is 0.5 after 5 s.
                        Vector3 riseVertex = (transform.position + pcPos) * 0.5f;
                        riseVertex -= new Vector3(0.0f, curveHeight, 0.0f);

                        Vector3 startRelCenter = transform.position - riseVertex;
                        Vector3 endRelCenter = pcPos - riseVertex;

                        float fracComplete = (Time.time - startTime) / ToPcMoveSpeedFromPosition;

                        transform.position = Vector3.Slerp(startRelCenter, endRelCenter, fracComplete);
                        transform.position += riseVertex;
                        break;
                    case LANVAREX.StageSelectType.BONUS_MAP:
                        // With three speeds, wave 5 uses index 2.
                        if (currentWaveCount > GETFlySpeedFromDongTak.Count - 1)
                        {
                            currentWaveCount = GETFlySpeedFromDongTak.Count - 1;
                        }

                        Vector3 originalPos = transform.position;
                        Vector3 currentPos = Vector3.MoveTowards(transform.position, pcPos, Time.deltaTime * GETFlySpeedFromDongTak[currentWaveCount]);
                        currentPos.z = originalPos.z;
                        transform.position = currentPos;
                        break;
                }

                // Arrival is judged on x only: anything at or left of target.x + 0.2 counts as a
                // hit, which damages the player and advances the wave index.
                if (transform.position.x <= pcPos.x + 0.2f)
                {
                    isGoPC = false;
                    SendDamage(true);
                    ++currentWaveCount;
                }
            }

            if (isGoDongTak)
            {
                Vector3 originalPos = transform.position;
                // The return flight moves straight to the launch point at flySpeed, keeps z, and
                // explodes once x reaches or passes that point.
                Vector3 currentPos = Vector3.MoveTowards(transform.position, mkHeadPos, Time.deltaTime * flySpeed);
                currentPos.z = originalPos.z;
                transform.position = currentPos;
                if (transform.position.x >= mkHeadPos.x)
                {
                    isGoDongTak = false;
                    SendDamage(false);
                }
            }
        }
        else
        {
            isSuperAttackIn = true;
            CancelInvoke("StandEvent");
        }
	}

    /// <summary>
    /// Non-positive damage falls back to 18. The explosion effect carries the damage, with
    /// isPcDamage passed through, and the object is deactivated at the end in every case.
    /// </summary>
    private void SendDamage(bool isPcDamage = true)
    {
        if (bitBallDamage <= 0)
        {
            bitBallDamage = 18;
        }

        isShowCutEffect = false;

        Immortal<EffectManager>.instance.ShowDamageEffect("Public_NewExplosion", transform.position, 1f, false, null, null)
                .SetDamage(bitBallDamage, isPcDamage, Vector2.zero);

        if (!isPcDamage)
        {
            if (mkDongTakBehavior != null && mkDongTakBehavior.GETStatInfo.GetHealth <= 0)
            {
                Immortal<TK2DHelper>.instance.SetChangeColor(mkDongTakBehavior.GETSprite, TK2DHelper.CustomColor.LightRed, Color.white, 0.2f, 1);
                mkDongTakBehavior.GETStatInfo.Damage(bitBallDamage);
            }
            else if (dongTakBehavior != null && dongTakBehavior.GETStatInfo.GetHealth <= 0)
            {
                Immortal<TK2DHelper>.instance.SetChangeColor(dongTakBehavior.GETSprite, TK2DHelper.CustomColor.LightRed, Color.white, 0.2f, 1);
                dongTakBehavior.GETStatInfo.Damage(bitBallDamage);
            }
        }
        
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Whichever of body contact or weapon counter arrives first wins, and the other is ignored
    /// until a launch method clears the flags.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LANVAREX.LayerNumber.PCBodyLayer)
        {
            if (!isTriggerSuccess && !isCounterSuccess)
            {
                isTriggerSuccess = true;
                isGoPC = false;
                isGoDongTak = false;
                SendDamage();
            }
        }

        else if (other.gameObject.layer == LANVAREX.LayerNumber.PCWeapoLayer)
        {
            if (!isShowCutEffect)
            {
                isShowCutEffect = true;
                // The slash effect shows once per flight, rotated about z by
                // MathHelper.GetProbability(0, 360).
                var effect = Immortal<EffectManager>.instance.ShowEffect("PC_ATTACTEFFECT", transform.position, 1f, false, null, null);
                effect.transform.localEulerAngles = Vector3.forward * MathHelper.GetProbability(0f, 360f);
            }

            if (!isCounterSuccess && !isTriggerSuccess)
            {
                // A counter reverses the ball toward mkHeadPos, and Update carries it back.
                isCounterSuccess = true;
                isGoDongTak = true;
                isGoPC = false;
            }
        }
    }
}
