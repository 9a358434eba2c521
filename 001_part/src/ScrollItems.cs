/*
 * Steps a rigidbody along the points array. SetUp and SetDown each move it one point with an
 * instant velocity change, and both refuse at either end of the array or while a move is running.
 * Update then snaps the object onto the target point and stops it.
 */
using UnityEngine;

public class ScrollItems : MonoBehaviour {
	public GameObject[] points;
	public float x;
	public float y;
	public float z;

	private int currentPoint;
	private bool isMove;
	bool up;

	void Update()
	{
		if(isMove)
		{
			// Only y is compared; once the target height is passed, the whole position is set to
			// the point.
			if(gameObject.transform.position.y>=points[currentPoint].transform.position.y && up==true)
			{
				gameObject.transform.position=points[currentPoint].transform.position;
				isMove=false;
				rigidbody.velocity=Vector3.zero;
			}
			else if(gameObject.transform.position.y<=points[currentPoint].transform.position.y && up==false)
			{
				gameObject.transform.position=points[currentPoint].transform.position;
				isMove=false;
				rigidbody.velocity=Vector3.zero;
			}
		}
	}

	public void SetUp()
	{
		if(points.Length>0 && currentPoint<points.Length-1 && !isMove)
		{
			rigidbody.AddForce(x,y,z,ForceMode.VelocityChange); 
			currentPoint++;
			isMove=true;
			up=true;
		}
	}

	public void SetDown()
	{
		if(points.Length>0 && currentPoint>0 && !isMove)
		{
			rigidbody.AddForce(x,-y,z,ForceMode.VelocityChange); 
			currentPoint--;
			isMove=true;
			up=false;
		}
	}
}
