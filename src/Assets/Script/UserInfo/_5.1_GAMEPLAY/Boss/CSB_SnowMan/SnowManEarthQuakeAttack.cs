/*
 * Starts the EarthQuake animation when the state is entered, then hands off to the base state.
 */
using UnityEngine;
using LANVAREX;


//에너미의 상태를 관리해준다.
public class SnowManEarthQuakeAttack : CharacterStateRoot
{
	public override void OnEnter(System.Action callback) 
	{
		TK2DHelper.PlayAnimation(gameObject,"EarthQuake");
		
		base.OnEnter(callback);
	}

	public override void OnLeave(System.Action callback)
	{	
		base.OnLeave(callback);
	}
	
		
}
