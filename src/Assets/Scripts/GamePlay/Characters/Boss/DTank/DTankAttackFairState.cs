using UnityEngine;

/// <summary>
/// D탱크 발사 실패
/// <para>변경된 파일명 : DTankAttackFair</para>
/// </summary>
public class DTankAttackFairState : CharacterStateRoot {

	public override void OnEnter(System.Action callback) {
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "AttackFair");
	}

	public override void OnLeave(System.Action callback) {
		base.OnLeave(callback);
	}
}
