/*
 * Runs a scripted end-of-stage flag sequence: once the flag scrolls up to the camera, it halts the
 * stage and walks the player right through a chain of polling steps. Each step runs through
 * InvokeRepeating every 0.01 seconds, cancels itself once its x-position test passes, and starts
 * the next step. Monster maps add a jump attack and landing before the final walk, while bonus
 * maps jump straight to the victory step. Separately, weapon hits on the flag replay a fast hit
 * effect and then swap the flag's clips from NPC to PC. Update moves the player while isPlayerMove
 * is set, and isPlayerAttack stops that movement from overriding the jump and attack actions.
 */
using UnityEngine;

public class FlagEvent : MonoBehaviour
{
    /// <summary>
    /// The first effect comes from OnTriggerEnter2D, then the count goes 0 to 5 over five replays,
    /// so six effects play before the flag's damaged clip starts.
    /// </summary>
    private const int MAX_HIT_EFFECT_COUNT = 5;

    private tk2dSpriteAnimator flagAnimator;
    private tk2dSpriteAnimator cutAnimator;
    private tk2dSpriteAttachPoint flagAttachPoint;
    private GameObject hitEffect;
    private LANVAREX.StageInfo stageInfo;
    private LANVAREX.StageSelectType mapType;

    private int currentHitEffectCount;
    /// <summary>
    /// Holds the effect's own frame rate from before ShowHitEffect forces 200, so it can be put
    /// back.
    /// </summary>
    private float preClipFps;
      
    /// <summary>
    /// Makes the music fade-out in Step1FlowStop happen on the first qualifying tick only.
    /// </summary>
    bool isOnlyOnceIn;
    /// <summary>
    /// Never reset, so only the first weapon contact on a non-bonus map starts the hit-effect
    /// chain.
    /// </summary>
    private bool isFirstInit;   
    private bool isPlayerMove;
    /// <summary>
    /// While true, PcMove still pushes the player right but issues no run action, so the jump,
    /// attack and jump-down animations are not replaced every frame.
    /// </summary>
    private bool isPlayerAttack;
    /// <summary>
    /// Keeps the slow motion in Step3JumpAttackPosCheck from restarting on every poll.
    /// </summary>
    private bool isPlayerSlowMotion;

    void Awake()
    {
        stageInfo = Immortal<InGamePlayManager>.instance.GETCurrentStageInfo;
        mapType = stageInfo.MapType;
        isFirstInit = false;      

        // Both components are optional here; the fields stay null when the object lacks them.
        if (this.GetComponent<tk2dSpriteAnimator>())
        {
            flagAnimator = this.GetComponent<tk2dSpriteAnimator>();
        }

        if (this.GetComponent<tk2dSpriteAttachPoint>())
        {
            flagAttachPoint = this.GetComponent<tk2dSpriteAttachPoint>();
        }

        currentHitEffectCount = 0;
        preClipFps = 0.0f;        
    }

    void Start()
    {          
        // Polling starts immediately and keeps running until the flag reaches the camera's x
        // position.
        InvokeRepeating("Step1FlowStop", 0.01f, 0.01f);

        // Bonus maps show the PC flag from the start because they never run the capture sequence.
        switch(mapType)
        {
            case LANVAREX.StageSelectType.MONSTER_MAP:
                flagAnimator.Play("Flag_NPC_Idle");
                break;

            case LANVAREX.StageSelectType.BONUS_MAP:
                flagAnimator.Play("Flag_PC_Idle");
                break;
        }
    }

    void Update()
    {
        if(isPlayerMove)
        {          
            PcMove();
        }
    }

    void PcMove()
    {
        if(!isPlayerAttack)
        {
            if (stageInfo.BonusType != LANVAREX.BonusSelectType.EVENT_HORSE_COIN)
            {
                Immortal<InGamePlayManager>.instance.GetPlayer.Action(LANVAREX.CharacterAction.ACTION_RUN);
            }
            else
            {
                Immortal<InGamePlayManager>.instance.GetPlayer.Action(LANVAREX.CharacterAction.ACTION_HORSERUN);
            }
        }

        // Moves the player 4 units per second. Time.deltaTime follows Time.timeScale, so any
        // time-scale change also changes the walk speed.
        Immortal<InGamePlayManager>.instance.GetPlayer.transform.position += Vector3.right * 4.0f * Time.deltaTime;        
    }
       
    void OnTriggerEnter2D(Collider2D other)
    {
        // Only colliders on the player-weapon layer count as hits.
        if (other.gameObject.layer != LANVAREX.LayerNumber.PCWeapoLayer)
        {
            return;
        }

        if (!isFirstInit)
        {
            // On bonus maps isFirstInit stays false, so every hit returns here without effect.
            if (mapType != LANVAREX.StageSelectType.BONUS_MAP)
            {
                isFirstInit = true;
                ShowHitEffect();
            }
        }           
    }

    void ShowHitEffect()
    {
        // The effect spawns at the flag's first attach point, and its completion callback drives
        // the replay loop.
        hitEffect = Immortal<EffectManager>.instance.ShowEffect("PC_ATTACTEFFECT", flagAttachPoint.attachPoints[0].position, null, HitEffectAnimationComplete);
        hitEffect.transform.localEulerAngles = Vector3.forward * MathHelper.GetProbability(0.0f, 90.0f);
        Immortal<AudioManager>.instance.PlaySound(Immortal<InGamePlayManager>.instance.GetPlayerWeapon.HitSound[MathHelper.GetProbability(0, 2)]);

        tk2dSpriteAnimator animator = hitEffect.GetComponent<tk2dSpriteAnimator>();

        if(animator)
        {
            cutAnimator = animator;
            // The effect is sped up to 200 fps so each hit flashes by quickly; the stored rate is
            // restored when it completes.
            preClipFps = cutAnimator.ClipFps;
            cutAnimator.ClipFps = 200.0f;         
        }
    }

    void HitEffectAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        if (currentHitEffectCount < MAX_HIT_EFFECT_COUNT)
        {
            if (hitEffect.GetComponent<tk2dSpriteAnimator>())
            {
                cutAnimator = hitEffect.GetComponent<tk2dSpriteAnimator>();
                cutAnimator.ClipFps = preClipFps;
            }

            ShowHitEffect();
            currentHitEffectCount++;
        }
        else
        {                   
            // The guard keeps the last animator from being set to 0 fps if no rate was ever
            // recorded.
            if(cutAnimator != null && preClipFps> 0.0f)
            {
                cutAnimator.ClipFps = preClipFps;
            }
                        
            NPCFlagDamaged();     
        }
    }

    void NPCFlagDamaged()
    {
        flagAnimator.Play("Flag_NPC_Damaged");
        // Sets up the clip chain Damaged, then Show, then Idle, with each clip's completion
        // starting the next.
        flagAnimator.AnimationCompleted = NPCFlagAnimationComplete;
    }

    void NPCFlagAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        PCFlagShow();
        flagAnimator.AnimationCompleted = PCFlagShowAnimationComplete;       
    }

    void PCFlagShow()
    {
        flagAnimator.Play("Flag_PC_Show");
        flagAnimator.AnimationCompleted = PCFlagShowAnimationComplete;        
    }

    void PCFlagShowAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        PCFlagIdle();       
    }

    void PCFlagIdle()
    {
        flagAnimator.Play("Flag_PC_Idle");      
    }

    void Step1FlowStop()
    {
        // There are two thresholds. With the camera at x=10, the sound fades when the flag reaches
        // 12, and the stage halts at 10.
        if (this.transform.position.x <= Immortal<InGamePlayManager>.instance.GETCamera.transform.position.x + 2.0f) 
        {
            if(!isOnlyOnceIn)
            {
                isOnlyOnceIn = true;                               
                Immortal<AudioManager>.instance.StopSoundFadeOut(null);
            }
            
            if (this.transform.position.x <= Immortal<InGamePlayManager>.instance.GETCamera.transform.position.x)
        {
                // Cancelling first makes the halt block run exactly once.
                CancelInvoke("Step1FlowStop");                
            // From here the player's own action switching is turned off and Update moves it, since
            // isPlayerMove is set below.
            Time.timeScale = 1.0f;           
            Immortal<AudioManager>.instance.AllStopSound();
            UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, "ResetAttack");
            Immortal<InGamePlayManager>.instance.GetPlayer.SetIsActionSwitch = false;        
            Immortal<InGamePlayManager>.instance.GETIsPlayerFlagEvent = true;           
            Immortal<UtilManager>.instance.GameBackGroundFlowStop(true);
            isPlayerAttack = false;
            isPlayerMove = true;
               
                // MONSTER_MAP and any other type take the jump-attack path, while BONUS_MAP skips
                // to the victory walk.
                switch(mapType)
                {
                    case LANVAREX.StageSelectType.MONSTER_MAP:
                    default:
                        InvokeRepeating("Step2FlowStopAfterPcMove", 0.01f, 0.01f);                        
                        break;

                    case LANVAREX.StageSelectType.BONUS_MAP:
                        InvokeRepeating("Step6VictoryEvent", 0.01f, 0.01f);
                        break;
                }                            
            }
        }        
    }

    void Step2FlowStopAfterPcMove()
    {
        if (Immortal<InGamePlayManager>.instance.GetPlayer.transform.position.x >= Immortal<InGamePlayManager>.instance.GETCamera.transform.position.x - 2.0f)
        {           
            CancelInvoke("Step2FlowStopAfterPcMove");

            // This is set before the launch, so PcMove keeps drifting the player right without
            // overriding the jump with a run.
            isPlayerAttack = true;
                                                      
            UtilManager.TakeKnockBack(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, LANVAREX.KnockBackDir.KnockBack_Up,0.0f, 14.0f);
            Immortal<InGamePlayManager>.instance.GetPlayer.Action(LANVAREX.CharacterAction.ACTION_JUMP1);                                
            InvokeRepeating("Step3JumpAttackPosCheck", 0.01f, 0.01f);            
        }
    }

    void Step3JumpAttackPosCheck()
    {
        // Slow motion starts at camera x minus 1.5 and the attack at minus 1.0, so with the camera
        // at 10 they fire at 8.5 and 9. If one tick crosses both, both run in the same call.
        if ( Immortal<InGamePlayManager>.instance.GetPlayer.transform.position.x >= 
             Immortal<InGamePlayManager>.instance.GETCamera.transform.position.x - 1.5f && !isPlayerSlowMotion)
        {
            isPlayerSlowMotion = true;
            Immortal<CustomTimeManager>.instance.PlaySlowMotion(0.0f, 2.0f, 0.25f);
        }

        if (Immortal<InGamePlayManager>.instance.GetPlayer.transform.position.x >= 
            Immortal<InGamePlayManager>.instance.GETCamera.transform.position.x - 1.0f)
        {
            CancelInvoke("Step3JumpAttackPosCheck");
            
            Immortal<InGamePlayManager>.instance.GetPlayer.GETCurrentPlaySoundIndex = 3;
            Immortal<InGamePlayManager>.instance.GetPlayer.AttackSound();                     
            // The attack clip's completion starts the fall and the landing and walk-off poll.
            Immortal<InGamePlayManager>.instance.GetPlayer.Action(LANVAREX.CharacterAction.ACTION_JUMP1ATTACK, (animator, clip) =>
            {
                Immortal<InGamePlayManager>.instance.GetPlayer.Action(LANVAREX.CharacterAction.ACTION_JUMPDOWN);                                        
                InvokeRepeating("Step4FlowStopAfterPcMove", 0.01f, 0.01f);                
            });                                                    
        }
    }

    void Step4FlowStopAfterPcMove()
    {       
        // Clearing this on landing lets PcMove resume the run animation.
        if (Immortal<InGamePlayManager>.instance.GetPlayer.isGrounded)
        {
            isPlayerAttack = false;
        }

        // Past camera x plus 3, the player idles, the game-clear flag is raised, and the next step
        // follows after a one-second pause.
        if (Immortal<InGamePlayManager>.instance.GetPlayer.transform.position.x >= 
            Immortal<InGamePlayManager>.instance.GETCamera.transform.position.x + 3.0f)
        {            
            CancelInvoke("Step4FlowStopAfterPcMove");
            
            Immortal<InGamePlayManager>.instance.GetPlayer.Action(LANVAREX.CharacterAction.ACTION_IDLE);      
            Immortal<InGamePlayManager>.instance.GETGameClearEvent = true;
            isPlayerMove = false;            
            this.Invoke("Step5WaitPreMyFlagShow", 1.0f);
        }
    }

    void Step5WaitPreMyFlagShow()
    {        
        // The clear flag stays up only during that one-second pause before the player walks on.
        CancelInvoke("Step5WaitPreMyFlagShow");
        Immortal<InGamePlayManager>.instance.GETGameClearEvent = false;                         
        isPlayerAttack = false;
        isPlayerMove = true;                             
        InvokeRepeating("Step6VictoryEvent", 0.01f, 0.01f);
    }

    void Step6VictoryEvent()
    {      
        // The limit is half the camera's x extent plus 3.5, not offset by the camera's position,
        // so a half width of 5 stops the player at x 8.5 or beyond.
        if(Immortal<InGamePlayManager>.instance.GetPlayer.transform.position.x >= Immortal<InGamePlayManager>.instance.GETCamera.GETHalfLineLengthForResolution(LANVAREX.CameraResolutionDir.Dir_X) + 3.5f)
        {
            CancelInvoke("Step6VictoryEvent");

            isPlayerMove = false;
            Immortal<AudioManager>.instance.StopSound("HorseHoofSound");
            Immortal<AudioManager>.instance.StopSound("HorseHoofNoWindSound");
            Immortal<InGamePlayManager>.instance.GetPlayer.GameClearVictoryEvent();                                              
            // Destroying only this component ends the sequence and any pending invokes, while the
            // flag object and its animator remain.
            GameObject.Destroy(this);
        }
    }
}
