using UnityEngine;

/// <summary>
/// D탱크 좌로 이동
/// <para>변경된 파일명 : DTankLeftRun</para>
/// </summary>
public class DTankLeftRunState : CharacterStateRoot {

	public override void OnEnter(System.Action callback) {
		base.OnEnter(callback);
		// Runs after base entry, so shared setup precedes the LeftRun animation.
		TK2DHelper.PlayAnimation(gameObject, "LeftRun");
	}

	public override void OnLeave(System.Action callback) {
		base.OnLeave(callback);
	}
}
