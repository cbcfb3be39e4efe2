/*
 * Describes one road: a type, an origin, and points that LineRoad offsets by that origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadClass {

	public const int FLOOR = 0;
	public const int SKY = 1;

	public int ID;
	public Vector2 Origin;
	public List<Vector2> PointList;
	public int Type = RoadClass.FLOOR;
	public static int RoadID = 0;
	
	public RoadClass(Vector2 origin)
	{
		Origin = origin;
		PointList = new List<Vector2>();
		
		// Each new road takes the static counter's value, so IDs increase in creation order.
		ID = RoadID ++;
	}	
	
	public void AddPoint(Vector2 point)
	{
		PointList.Add(point);
	}
}
