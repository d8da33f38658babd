using UnityEngine;

/// <summary>
/// 동탁 레이저 공격 상태값.
/// <para>변경된 파일명 : DongTakLazerAttack</para>
/// </summary>
public class DongTakLazerAttackState : CharacterStateRoot {

	public override void OnEnter(System.Action callback) {
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "LazerAttack");
	}

	public override void OnLeave(System.Action callback) {
		base.OnLeave(callback);
	}
}
