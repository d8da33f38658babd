/*
 * Steps through the X offsets, scaling each by the multiplier and holding it for one delay, then
 * zeroes the offset and clears the shake flag.
 */
using UnityEngine;
using System.Collections;

public class HorizontalShake : ObjectShakeBase {

	IEnumerator HorizontalShakeRoutine()
	{
		int count = GETShakeDeltasX.Count;
		
		//每帧迭代
		for(int i=0; i<count; i++)
		{
			GETDeltaX = GETShakeDeltasX[i] * GETShakeMuliply;

			yield return new WaitForSeconds(GETShakeDelay);

			//循环抖动时重置索引
            if (isLoopShake) {
				i = ResetShake(count,i);
			}
		}
		
		GETDeltaX = 0;
		
		isShake = false;
	}
}
