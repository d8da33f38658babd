/*
 * Test of an endless two-piece field: Start gives each field a FlowScroll if missing, records its
 * width and places field 1 directly right of field 0, then Update leapfrogs whichever field
 * scrolls off past the other.
 */
using UnityEngine;

public class InfinityFieldTest : MonoBehaviour 
{
	public GameObject[] fields;
	
	/// <summary>
	/// Holds two widths, so fields may have at most two entries, and Update uses exactly the first
	/// two.
	/// </summary>
	private Vector3[] fieldsBounds = new Vector3[2];
	
	private int flowIndex = 0;
	
	private void Start()
	{
		for (int currentCount = 0; currentCount < fields.Length; ++currentCount)
		{
			if (fields[currentCount].GetComponent<FlowScroll>() == null)
			{
				fields[currentCount].AddComponent<FlowScroll>();
			}
			
			fieldsBounds[currentCount] = Vector3.right * fields[currentCount].renderer.bounds.size.x;
		}
		
		fields[1].transform.position = fields[0].transform.position + fieldsBounds[0];
		
		Debug.Log("fields[0].transform.position is = " + fields[0].transform.position.x);
		Debug.Log("fields[1].transform.position is = " + fields[1].transform.position.x);
	}
	
	private void Update()
	{
		Vector3 checkPos = fields[flowIndex % 2].transform.position;
		
		// A field wraps only once it is 10 units beyond its own width to the left; with width 20
		// that is below x -30, and it moves to the other field's x plus that field's width.
		if (checkPos.x < -fieldsBounds[flowIndex % 2].x - 10f)
		{
			fields[flowIndex++ % 2].transform.position = fields[flowIndex % 2].transform.position + fieldsBounds[flowIndex % 2];
		}
	}
}
