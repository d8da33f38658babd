/*
 * Loads GameScene; in its load callback, loads all resources and only after that shows the loading
 * panel. Leaving hides the panel.
 */
using UnityEngine;


public class UILoadingState : UIStateBase
{
	
	public UILoadingState()
	{
	}

	// Scene을 로딩하고
	private void SceneLoad( string sceneName )
	{
		Immortal<UtilManager>.instance.LoadLevel(sceneName , delegate() {
			// ResourceLoad runs only once LoadLevel reports that the scene has loaded.
			ResourceLoad();
		});
	}

	// Resource를 로딩한 후 UI 생성
	private void ResourceLoad()
	{
		ResourcesLoad.instance.ResourcesLoadAll();
	
		Immortal<UIManager>.instance.ShowPanel(UI_PANEL.LOADING_PANEL , true  , true );
	}

     public override void OnEnter(System.Action callback)
    {
        
        base.OnEnter(callback);

		SceneLoad("GameScene");
    }
	
	public override void OnLeave(System.Action callback)
    {
        Immortal<UIManager>.instance.HidePanel(UI_PANEL.LOADING_PANEL );
        base.OnLeave(callback);
    }
}
