using UnityEngine;

/// <summary>
/// D탱크 발사 공격 상태
/// <para>변경된 파일명 : DTankFireAttack</para>
/// </summary>
public class DTankFireAttackState : CharacterStateRoot {
	public override void OnEnter(System.Action callback) {
		base.OnEnter(callback);
		// Plays only after base entry, so the shared state setup happens first.
		TK2DHelper.PlayAnimation(gameObject, "FireAttack");
	}

	public override void OnLeave(System.Action callback) {
		base.OnLeave(callback);
	}
}
