using UnityEngine;

/// <summary>
/// D탱크 발사 모드 준비
/// <para>변경된 파일명 : DTankAttackReady</para>
/// </summary>
public class DTankAttackReadyState : CharacterStateRoot {

	public override void OnEnter(System.Action callback) {
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "AttackReady");
	}

	public override void OnLeave(System.Action callback) {
		base.OnLeave(callback);
	}
}
