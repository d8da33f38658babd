/*
 * Ends the tank boss fight. Once the base die event stops, it plays the counter-hit animation and
 * walks the tank at 4 units per second to x = 8.8 from whichever side it is on. It then runs the
 * death sequence: explosion, coins outside chapter 0, a fade, and a camera roll. When the fade
 * ends, the player's victory event runs, and the next-stage move is left empty.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;

public class DTankDieState : BossDieState {

	/// <summary>
	/// The x position the dying tank walks to before it explodes.
	/// </summary>
	private float gameStartPos = 8.8f;

	public override void OnInitialize(CharacterBehavior _parent) {
		base.OnInitialize(_parent);
	}

	public override void OnEnter(System.Action callback) {
		base.OnEnter(callback);
	}

	public override void OnLeave(System.Action callback) {
		base.OnLeave(callback);
	}

	protected override void BossDieEventStart() {
		base.BossDieEventStart();
	}

	protected override void BossDieEventStop() {
		base.BossDieEventStop();
		TK2DHelper.PlayAnimation(gameObject, "DamagedCounter");
		EventAfterDieEventEnd();
	}

	private void EventAfterDieEventEnd() {
		// Walks right when at or left of the mark and left when past it; each loop stops once the
		// tank crosses.
		if(transform.position.x <= gameStartPos) {
			StartCoroutine("DieEventEndAfterRightWalk");
		} else if(transform.position.x > gameStartPos) {
			StartCoroutine("DieEventEndAfterLeftWalk");
		}
	}

	IEnumerator DieEventEndAfterRightWalk() {
		while(transform.position.x <= gameStartPos) {
			transform.position += Vector3.right * 4.0f * Time.deltaTime;
			yield return null;
		}

		DieEvent();
	}

	IEnumerator DieEventEndAfterLeftWalk() {
		while(transform.position.x >= gameStartPos) {
			transform.position += Vector3.left * 4.0f * Time.deltaTime;
			yield return null;
		}

		DieEvent();
	}

	private void DieEvent() {
		// 몬스터가 땅 밑으로 파고드는 경우 방지.
		if(rigidbody2D) {
			// Making the body kinematic stops physics from moving it during the death animation.
			rigidbody2D.isKinematic = true;
		}

		TK2DHelper.PlayAnimation(gameObject, "Die");

		PlayBossBombEvent(transform.position, 200, .2f, .16f, true);

		if(Singleton<DataManager>.instance.Chapter != 0) {
			StartCoroutine("ThrowCoins");
		}
		StartCoroutine("AlphaEventBegin");
		CameraController.instance.CameraShakeStart(CameraShakeType.Roll, true);
	}

	protected override void AlphaEventEnd() {
		base.AlphaEventEnd();

		// The player's victory event starts once the fade finishes.
		InGamePlayManager.instance.GetPlayer.GameClearVictoryEvent(0);
	}

	/// <summary>
	/// Left empty, so no next-stage move follows this boss's death.
	/// </summary>
	protected override void NextStageMove() {
		
	}
}
