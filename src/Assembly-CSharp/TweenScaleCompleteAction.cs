/*
 * Starts a second scale tween from the tween's target value back to unit scale, only the first
 * time completion fires after each enable.
 */
using UnityEngine;

public class TweenScaleCompleteAction : MonoBehaviour {

    bool isSwitch = false;

    public TweenScale TweenScaleUI;

    void OnEnable ( )
    {
        isSwitch = false;
    }

    public void TweenScaleComplete ( )
    {
        if ( !isSwitch )
        {
            isSwitch = true;
            NGUIHelper.SetTweenScale ( TweenScaleUI,  TweenScaleUI.to, Vector3.one, TweenScaleUI.duration );
        }
    }
}
