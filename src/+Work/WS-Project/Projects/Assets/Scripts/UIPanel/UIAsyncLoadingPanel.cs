/*
 * Loading panel that starts its bar at zero with a random tip. The loader can add progress in
 * steps or force the bar to full.
 */
using UnityEngine;

public class UIAsyncLoadingPanel : UIPanelBase
{
    public UIProgressBar progressBar;
    public UILabel tips;
	
	public override void Awake_Init()
	{
		base.Awake_Init();
		progressBar.value = 0f;
        tips.text = Show_Tips();
	}

	public override void Init ()
	{
		base.Init ();
	}

    public void progressBarValueRefresh(float value)
	{
		progressBar.value += value;
	}
	
	public void progressBar100Refresh()
	{
		progressBar.value = 1.0f;
	}

    private string Show_Tips()
    {
        TextAsset textasset = Resources.Load("Tables/Tips") as TextAsset;
        string[] Tips = textasset.text.Split('|');
        // Int Random.Range excludes the upper bound, so the index covers every split entry.
        int realNumber = Random.Range(0, Tips.Length);
        return Tips[realNumber];
    }

}
