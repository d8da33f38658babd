/*
 * Steps through the Y offsets, scaling each by the multiplier and holding it for one delay, then
 * zeroes the offset and clears the shake flag.
 */
using UnityEngine;
using System.Collections;

public class VerticalShake : ObjectShakeBase {

	IEnumerator VerticalShakeRoutine()
	{
		int count = GETShakeDeltasY.Count;
		
		//每帧迭代
		for(int i=0; i<count; i++)
		{
			GETDeltaY = GETShakeDeltasY[i] * GETShakeMuliply;
			
			yield return new WaitForSeconds(GETShakeDelay);
			
			//循环抖动时重置索引
            if (isLoopShake) {
				i = ResetShake(count,i);
			}
		}
		
		GETDeltaY = 0;
		
		isShake = false;
	}
}
