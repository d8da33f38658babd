/*
 * Test behaviour for a background sprite: Start caches the transform and Animator and logs the
 * untrimmed width of a tk2dSprite or tk2dTiledSprite on the same object, while the A key pauses
 * the Animator after saving its speed and S restores that speed.
 */
using UnityEngine;

public class InfinityBackGroundTest : MonoBehaviour 
{
	private Transform transform = null;
	private float baseSpeed = 0f;
	private Animator bgAnimator = null;
	private float velocitySpeed = 0f;
	
	private void Start()
	{
		transform = base.transform;
		bgAnimator = GetComponent<Animator>();
		
		tk2dSprite currentBg = GetComponent<tk2dSprite>();
		if (currentBg)
		{
			float xSize = currentBg.GetUntrimmedBounds().size.x;
			Debug.Log("xSize is = " + xSize);
		}
		
		tk2dTiledSprite currentBgT = GetComponent<tk2dTiledSprite>();
		if (currentBgT)
		{
			float xSize = currentBgT.GetUntrimmedBounds().size.x;
			Debug.Log("xSize is = " + xSize);
		}
	}

	public void ChangeAnimation()
	{
		// Moves to x 50, keeping y and setting z to 0, before playing LastState.
		transform.position = Vector3.right * 50f + Vector3.up * transform.position.y;
		bgAnimator.Play("LastState");
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.A))
		{
			velocitySpeed = 0f;
			baseSpeed = bgAnimator.speed;
			bgAnimator.speed = 0;
		}
		
		if (Input.GetKeyDown(KeyCode.S))
		{
			bgAnimator.speed = baseSpeed;
		}
	}
}
