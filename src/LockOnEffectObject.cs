/*
 * Each frame moves the two lock-on markers it was given onto this object's position; an unassigned
 * or destroyed marker is skipped.
 */
using UnityEngine;

public class LockOnEffectObject : MonoBehaviour 
{
	GameObject lockOut;
	GameObject lockIn;

	public void ReceiveLockOnOutIn(GameObject lockIn, GameObject lockOut)
	{
		this.lockIn = lockIn;
		this.lockOut = lockOut;
	}

	void LockOnShowPosSettting(Vector3 showPos)
	{
		if(lockOut) lockOut.transform.position = showPos;
		if(lockIn) lockIn.transform.position = showPos;
	}

	void Update()
	{
		LockOnShowPosSettting(transform.position);
	}
}
