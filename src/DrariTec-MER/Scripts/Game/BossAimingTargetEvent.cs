/*
 * Plays a short aiming cue at a point on the boss before the boss fight starts. InitEvent loads
 * the prefab and hides its sprites. EventStart then looks for a boss attach point whose name
 * contains Aiming, and either starts the cue or ends it at once. Update runs the cue as a chain of
 * flags: the background fades in, the light pulses for aimMaxPlayTime seconds, then the background
 * fades out. The last step sends BossAimEventEnd to the boss and destroys the prefab and this
 * component, so each instance runs once.
 */
using UnityEngine;

public class BossAimingTargetEvent : MonoBehaviour
{
    private GameObject rootGo;
    private float aimMaxPlayTime;
    private float aimPlaySetTime;

    /// <summary>
    /// Background alpha, stepped by 0.1 per frame. Starting at 0.01, it reaches 0.81 after eight
    /// frames, the first value at or above the 0.75 fade-in target.
    /// </summary>
    private float bgAlpha = 0.01f;
    private float lightAlpha;

    private tk2dSprite weaknessAimingBg;
    private tk2dSprite weaknessAimingBase;
    private tk2dSprite weaknessAimingLight;

    private bool isBackGroundAddAlphaEvent;
    private bool isBackGroundSubAlphaEvent;
    private bool isWeakNessAimingEvent;
    private bool isLightAlphaSub;
    private bool isLightAlphaAdd = true;    
    private bool isAimingConfirm;

    private const float CONST_COLOR = 1.0f;

    public void InitEvent()
    {
        isAimingConfirm = false;
        aimMaxPlayTime = 1.5f;

        GameObject go1 = null;
        GameObject go2 = null;
        GameObject go3 = null;

        // The prefab is expected to have children named weaknessAimingBase, weaknessAimingLight
        // and weaknessAimingBg, found by name below.
        rootGo = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.EventPath + "StageAll_BossTargetEvent");

        go1 = rootGo.transform.FindChild("weaknessAimingBase").gameObject;
        go2 = rootGo.transform.FindChild("weaknessAimingLight").gameObject;
        go3 = rootGo.transform.FindChild("weaknessAimingBg").gameObject;

        weaknessAimingBase = go1.GetComponent<tk2dSprite>();
        weaknessAimingLight = go2.GetComponent<tk2dSprite>();
        weaknessAimingBg = go3.GetComponent<tk2dSprite>();

        weaknessAimingBase.gameObject.SetActive(false);
        weaknessAimingBg.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, 0.0f);
        weaknessAimingLight.gameObject.SetActive(false);
        weaknessAimingLight.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, 0.0f);

        Resources.UnloadUnusedAssets();
    }
         
    /// <summary>
    /// Needs InitEvent to have run first, since rootGo and the three sprites set there are used
    /// here and in Update.
    /// </summary>
    public void EventStart()
    {
        if(Immortal<InGamePlayManager>.instance.GETBoss != null)
        {
            tk2dSpriteAttachPoint atPoint = Immortal<InGamePlayManager>.instance.GETBoss.GetComponent<tk2dSpriteAttachPoint>();

            if(atPoint)
            {
                // Every attach point is checked, so if several names contain Aiming, the last one
                // sets the position. Only the base and light are moved; the background keeps its
                // prefab position.
                for(int i = 0; i < atPoint.attachPoints.Count; i++)
                {
                    if(atPoint.attachPoints[i].name.Contains("Aiming"))
                    {
                        isAimingConfirm = true;
                        Vector3 effectPos = atPoint.attachPoints[i].position;

                        weaknessAimingBase.transform.position = effectPos;
                        weaknessAimingLight.transform.position = effectPos;
                    }
                }
            }
        }

        if (isAimingConfirm)
        {
            isAimingConfirm = false;
            isBackGroundAddAlphaEvent = true;            
        }
        else
        {
            StartBossGame();
        }
    }

    private void StartBossGame()
    {
        // Hands control back to the boss, then removes the prefab and this component, so no
        // further Update runs.
        UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GETBoss, "BossAimEventEnd");

        GameObject.Destroy(rootGo);
        GameObject.Destroy(this);
    }

    /// <summary>
    /// The stages are checked in the order fade-out, fade-in, aim. The frame that finishes the
    /// fade-in also starts the light pulse. The aim block sets the fade-out flag, and the first
    /// fade-out step comes on the next frame.
    /// </summary>
    void Update()
    {
        if(isBackGroundSubAlphaEvent) 
        {
            bgAlpha -= 0.1f;
            weaknessAimingBg.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, bgAlpha);

            if(weaknessAimingBg.color.a <= 0.0f)
            {
                isBackGroundSubAlphaEvent = false;                
                StartBossGame();
            }
        }

        if(isBackGroundAddAlphaEvent) 
        {
            bgAlpha += 0.1f;
            weaknessAimingBg.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, bgAlpha);

            if(weaknessAimingBg.color.a >= 0.75f)
            {
                isBackGroundAddAlphaEvent = false;
                weaknessAimingBase.gameObject.SetActive(true);
                weaknessAimingLight.gameObject.SetActive(true);
                aimPlaySetTime = Time.time;
                isWeakNessAimingEvent = true;
            }
        }

        if(isWeakNessAimingEvent)
        {
            if(Time.time - aimPlaySetTime >= aimMaxPlayTime) 
            {
                isLightAlphaAdd = false;
                isLightAlphaSub = false;
                isWeakNessAimingEvent = false;
                weaknessAimingBase.gameObject.SetActive(false);
                weaknessAimingLight.gameObject.SetActive(false);
                isBackGroundSubAlphaEvent = true;
            }
            else
            {
                // Both checks can run in one frame. When the add step reaches alpha 1 it sets the
                // sub flag, and the sub block takes off 0.1 at once, so the peak frame shows about
                // 0.9. Each direction takes about ten steps of 0.1.
                if (isLightAlphaAdd)
                {
                    lightAlpha += 0.1f;
                    weaknessAimingLight.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, lightAlpha);

                    if (weaknessAimingLight.color.a >= 1.0f)
                    {
                        isLightAlphaSub = true;
                        isLightAlphaAdd = false;
                    }
                }

                if (isLightAlphaSub)
                {
                    lightAlpha -= 0.1f;
                    weaknessAimingLight.color = new Color(CONST_COLOR, CONST_COLOR, CONST_COLOR, lightAlpha);

                    if (weaknessAimingLight.color.a <= 0.0f)
                    {
                        isLightAlphaSub = false;
                        isLightAlphaAdd = true;
                    }
                }
            }   
        }
    }
}
