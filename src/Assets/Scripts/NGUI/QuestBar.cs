/*
 * Registers a command that hides the quest bar when the stored chapter is zero or less; a positive
 * chapter calls SuccessQuest instead. OnDestroy removes the command by the same key.
 * HideQuestBarCommand deactivates the object it was built with, then defers to the base Excute.
 */
using UnityEngine;

public class HideQuestBarCommand : Command
{
	GameObject mBar;

	public HideQuestBarCommand( GameObject bar )
	{
		mBar = bar;
	}

	public override bool Excute ()
	{
		// Unity's object truth test skips a destroyed or null bar, so running the command after
		// the bar is gone only runs the base step.
		if( mBar ) mBar.SetActive( false );
		return base.Excute ();
	}
}

public class QuestBar : UIPanelBase
{
	public static readonly string HideBar = "QuestBar_HideBar";

	public UISprite[] mspriteDot;

	public UILabel		mQuestText;

	void UpdateInfo()
	{
	}
	
	public override void Init () 
	{
		base.Init();

		if( Singleton<DataManager>.instance.Chapter > 0 )
		{
			SuccessQuest();
		}
		else
		{
			Singleton<CommandManager>.instance.Add( HideBar, new HideQuestBarCommand( gameObject ) );
		}
	}

	public override void OnDestroy()
	{
		// Removes by the key used in Init; in the positive-chapter branch nothing was added under
		// it.
		Singleton<CommandManager>.instance.Remove( HideBar );

		base.OnDestroy();
	}


	public void SuccessQuest()
	{
	}
	
}
