/*
 * Steps through fade-tweened cartoon pages and then fires the UI state machine's first event. Each
 * Next click fades the current page out in reverse. When that fade finishes, it either starts the
 * next page's forward fade or, after the last page, fires the first-event action. The start button
 * skips straight to that action.
 */
using UnityEngine;

public class UICartoonPanel : UIPanelBase
{
	public TweenAlpha[] cartoons;
	public UIButton nextButton;
	public UIButton gameStartButton;

	int MAXCartoonCount;
	int currentCount;
	
	TweenAlpha currentTween;

	public float fDuration = 0.25f;

	public override void Init ()
	{
		base.Init ();
		
		UIEventListener.Get (nextButton.gameObject).onClick = NextButtonClick;
		UIEventListener.Get (gameStartButton.gameObject).onClick = GameStartButtonClick;
		
		currentCount = 0;
		MAXCartoonCount = cartoons.Length;
		Immortal<AudioManager>.instance.PlayBGM("Openning",null,false);
		
		for (int i = 0;i < MAXCartoonCount; i ++) 
		{
			cartoons[i].duration = fDuration;
		}
	}
	
	private void NextButtonClick(GameObject go)
	{
		// With three pages, the first two clicks chain to pages 2 and 3; the third click makes
		// currentCount 3, so the finish goes to nextEvent instead.
		currentTween = cartoons [currentCount];
        
		++currentCount;

		if (MAXCartoonCount == currentCount) 
		{
			gameStartButton.gameObject.SetActive (false);	
			currentTween.onFinished.Add (new EventDelegate (nextEvent));
		} 
		else 
		{
			currentTween.onFinished.Add(new EventDelegate(cartoons[currentCount].PlayForward));
		}

		currentTween.PlayReverse();
	}

	private void GameStartButtonClick(GameObject go)
	{
		go.SetActive (false);
		nextEvent ();
	}

	private void nextEvent()
	{
		Immortal<UIStateManager>.instance.ActionEvent( UIStateManager.UI_ACTION.ACTION_FIRSTEVENT );
	}
    public override void OnDestroy()
    {
		if(currentTween != null)
		{
        	currentTween.onFinished = null;
		}
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        base.OnDestroy();
    }
}
