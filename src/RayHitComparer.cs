using UnityEngine;

using System.Collections;



/// <summary>
/// Orders RaycastHit values nearest first; anything else passed in makes the cast throw.
/// </summary>
public class RayHitComparer : IComparer
{

    // Used to compare which of the raycast hits is closest to player. Judged by the distance of each hit.
	public int Compare( object x, object y)
	{
		RaycastHit hit1 = (RaycastHit)x;
		float firstDistance = hit1.distance;
		
		RaycastHit hit2 = (RaycastHit)y;
		float secondDistance = hit2.distance;
		
		return (firstDistance.CompareTo(secondDistance));
	}
}
