/*
 * Four boss states that share one pattern: on entry each runs the base entry logic and then plays
 * its own named tk2d animation on the same game object, and on leave each only defers to the base.
 * They keep no state of their own, so the order of the fire attack, dash wait and revert steps
 * comes from whatever switches between them.
 */
using UnityEngine;
using System;

public class PythonFireAttackState : CharacterStateRoot {
	public override void OnEnter(Action callback) {
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "FireAttack");
	}

	public override void OnLeave(Action callback) {
		base.OnLeave(callback);
	}
}

public class PythonDashAttackEndRevertState : CharacterStateRoot {
	public override void OnEnter(Action callback) {
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "DashAttackEndRevert");
	}

	public override void OnLeave(Action callback) {
		base.OnLeave(callback);
	}
}

public class PythonDashAttackEndRevertCompleteState : CharacterStateRoot {
	public override void OnEnter(Action callback) {
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "RevertComplete");
	}

	public override void OnLeave(Action callback) {
		base.OnLeave(callback);
	}
}

public class PythonDashAttackWaitState : CharacterStateRoot {
	public override void OnEnter(Action callback) {
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(gameObject, "DashAttackWait");
	}

	public override void OnLeave(Action callback) {
		base.OnLeave(callback);
	}
}
