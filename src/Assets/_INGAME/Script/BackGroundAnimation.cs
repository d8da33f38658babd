/*
 * Plays an Animator-driven background whose speed follows the shared flow multiplier. It starts
 * frozen. On the stage-select panel it runs once at a tenth of its base speed and stops tracking
 * the flow. Otherwise Update sets the speed to the base speed times FlowSpeed.flowSpeedMultiple
 * every frame.
 */
using UnityEngine;

public class BackGroundAnimation : MonoBehaviour {

    Animator animator;
    DataManager dataManager;
    float baseSpeed;
    bool isStageSelect;

	// Use this for initialization
	void Start ()
    {
        dataManager = Singleton<DataManager>.instance;
        isStageSelect = false;

        animator = GetComponent<Animator>();
        // Keeps the animator's authored speed before BackGroundStop zeroes it, because every later
        // speed is scaled from this value.
        if(animator != null)
            baseSpeed = animator.speed;

        BackGroundStop();

        MoveSpeedFromStageSelectPantl();
    }
    public void FinalBossGameCheck()
    {
        // Matches chapters 5 and 10 only when the stage is between 4 and 7 inclusive.
        if ((dataManager.Chapter == 5 || dataManager.Chapter == 10) && dataManager.Stage >= 4 && dataManager.Stage <= 7)
        {
            //최종 보스전에서는 작동하지 않는다.
            Destroy(gameObject);
        }
    }

    public void MoveSpeedFromStageSelectPantl()
    {
        if (Immortal<UIManager>.instance.curPanel == UI_PANEL.STAGESELECT_PANEL)
        {
            isStageSelect = true;
            BackGroundStart();
            // BackGroundStart restores the base speed first, so the result is base × 0.1 (for
            // example 1.0 becomes 0.1). isStageSelect then keeps Update from overwriting it.
            animator.speed *= 0.1f;
        }
    }

    public void BackGroundStart()
    {
        animator.speed = baseSpeed;
    }

    public void BackGroundStop()
    {
        animator.speed = 0;
    }

    public void LastFrameEvent()
    {
    }

    void Update()
    {
        // The multiplier moves between 0 and 1, so a multiplier of 0.5 halves the base speed and 0
        // freezes the animation.
        if(!isStageSelect && animator != null)
            animator.speed = baseSpeed * LANVAREX.FlowSpeed.flowSpeedMultiple;
    }
}
