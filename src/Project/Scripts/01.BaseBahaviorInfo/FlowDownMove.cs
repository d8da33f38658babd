/*
 * Drops a platform after the player lands on it: a body collision starts a delay, then a short
 * up-down shake, then a straight slide down until the object hides itself. The three coroutines
 * chain by name, each starting the next, and isDownMoveSwith must be set from outside for the
 * sequence to begin.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Flow down move.
/// </summary>
public class FlowDownMove : MonoBehaviour
{
	/// <summary>
	/// 배경전용 다운무브 스위치.
	/// </summary>
	public bool isDownMoveSwith;
	
	/// <summary>
	/// 이동속도.
	/// </summary>
	public float moveSpeed;
	
	/// <summary>
	/// The low height.
	/// </summary>
	private const float LOW_HEIGHT = -20;
	
	/// <summary>
	/// The delay.
	/// </summary>
	public float delay = 3;
	
	/// <summary>
	/// maxShakeCount.
	/// </summary>
	public int maxShakeCount = 8;
	
	/// <summary>
	/// The shake value.
	/// </summary>
	public float shakeValue = 0.1f;
	
	/// <summary>
	/// The shake time.
	/// </summary>
	public float shakeTime = 0.02f;
	
	/// <summary>
	/// The count.
	/// </summary>
	private int count = 0;
	
	private IEnumerator flowDownEventEnd()
	{
	 	yield return null;
		Vector3 Start = this.gameObject.transform.position;
		// MoveTowards never overshoots, so y lands exactly on LOW_HEIGHT and the loop ends; with
		// moveSpeed 5, a 0.02 s frame and multiplier 1 the step is 0.1.
		Vector3 End = Vector3.MoveTowards(Start,Vector3.right * this.gameObject.transform.position.x+Vector3.up*LOW_HEIGHT, moveSpeed * Time.deltaTime * LANVAREX.FlowSpeed.flowSpeedMultiple);
		this.gameObject.transform.position = End;
		
		if(this.gameObject.transform.position.y > LOW_HEIGHT)
		{
			this.StartCoroutine("flowDownEventEnd");
		}
		else
		{
			this.gameObject.SetActive(false);
			isDownMoveSwith = false;
			this.StopCoroutine("flowDownEventEnd");
		}
	}
	
	private IEnumerator flowDownShake()
	{
		// Steps run for count 0 through maxShakeCount; with 8 that is nine moves, five down and
		// four up, ending shakeValue below the start. While the game is not running the wait
		// repeats without counting.
		while(count<=maxShakeCount)
		{
			yield return new WaitForSeconds(shakeTime);
			if(!Immortal<InGamePlayManager>.instance.GETAllGameStateRun)
			{
				continue;	
			}
			
			if(count%2 == 0)
			{
				transform.position = Vector3.right * transform.position.x + Vector3.up * (transform.position.y - shakeValue);
			}
			else
			{
				transform.position = Vector3.right * transform.position.x + Vector3.up * (transform.position.y + shakeValue);
			}
			
			count++;
		}
		
		this.StartCoroutine("flowDownEventEnd");
	}
	
	private IEnumerator flowDownDelay()
	{
		yield return new WaitForSeconds(delay);
		this.StartCoroutine("flowDownShake");
		this.StopCoroutine("flowDownDelay");
	}
	
	private void OnCollisionEnter2D(Collision2D other)
	{
		if(other.gameObject.layer == LANVAREX.LayerNumber.PCBodyLayer && isDownMoveSwith == true)
		{
			// Cleared before starting so further contacts don't start a second sequence.
			isDownMoveSwith = false;
			this.StartCoroutine("flowDownDelay");
		}
	}
	
}
