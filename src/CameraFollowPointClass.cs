/*
 * Builds the points a camera can follow from enemy positions plus extra fixed points. AddObject
 * keeps enemyList sorted by x, clears PointList and calls _dynamicProgramming. That method chains
 * neighbouring enemies into groups, writes one averaged point per group, then appends the
 * independent points. _sortPointList then orders everything by x, while independent points are
 * simply added and sorted without a rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraFollowPointClass
{
	/// <summary>
	/// Rebuilt from scratch on each non-independent AddObject, so direct edits last only until the
	/// next such call.
	/// </summary>
	public List<Vector2> PointList = new List<Vector2>();
	private List<Vector2> enemyList = new List<Vector2>();
	private List<Vector2> importent = new List<Vector2>();
	
	private const float distanceLimit = 90.0f;
	
	/// <summary>
	/// Orders PointList by ascending x with a quadratic exchange sort; y plays no part.
	/// </summary>
	private void _sortPointList()
	{
		for(int i = 0; i < PointList.Count - 1;i++)
		{
			for(int j = i + 1; j < PointList.Count;j++)
			{
				if(PointList[i].x > PointList[j].x)
				{
					Vector2 temp = PointList[i];
					PointList[i] = PointList[j];
					PointList[j] = temp;
				}
			}
		}
	}
	
	/// <summary>
	/// Relies on PointList being empty on entry, so group number n is also index n in PointList.
	/// Example: enemies at (0,0), (1000,0), (3000,0) have gaps 1000 and 2000, giving groups 0, 0, 1
	/// and PointList (500,0), (3000,0).
	/// </summary>
	private void _dynamicProgramming()
	{
		int[]nums = new int[enemyList.Count];
		
		for(int i = 0;i < enemyList.Count;i++)
		{
			if(i == 0)
			{
				nums[i] = 0;
				PointList.Add(enemyList[i]);
			}
			else
			{
				// Each enemy is compared only with its predecessor, so a chain of close enemies
				// forms one group even when its ends lie far apart.
				if(Vector2.Distance(enemyList[i],enemyList[i - 1]) <= 1440f)
				{
					nums[i] = nums[i - 1] ;
					if(PointList[nums[i]].y > enemyList[i].y)
					{
						PointList[nums[i]] = enemyList[i];
					}
				}
				else
				{
					nums[i] = nums[i - 1] + 1 ;
					PointList.Add(enemyList[i]);
				}
			}
		}
		// This pass overwrites each group's entry with the mean of its members, replacing the
		// lowest-y pick above; a last group with one member keeps that enemy's own position.
		int count = 0;
		Vector2 sumpint = Vector2.zero;
		for(int i = 0;i < enemyList.Count;i++)
		{
			if(i == 0)
			{
				sumpint += enemyList[i];
				count++;
			}
			if(i != 0)
			{
				if(nums[i] == nums[i - 1])
				{
					sumpint += enemyList[i];
					count++;
					if(i == enemyList.Count - 1)
					{
						sumpint /= count;
						count = 0;
						PointList[nums[i]] = sumpint;
					}
				}
				else
				{
					sumpint /= count;
					PointList[nums[i - 1]] = sumpint;
					sumpint = enemyList[i];
					count = 1;
				}
			}
		}
		for(int i = 0; i < importent.Count; i++)
		{
			PointList.Add(importent[i]);
		}
	}
	
	public void AddObject(Vector2 info,bool independent = false)
	{
		// Independent points survive later rebuilds because _dynamicProgramming re-appends them
		// from importent.
		if(independent)
		{
			importent.Add(info);
			PointList.Add(info);
			_sortPointList();
			return;
		}
		enemyList.Add(info);
		
		PointList.Clear();
		// Moves the new point in front of the first enemy with a greater x; otherwise it stays at
		// the end. Sorting of enemyList depends on this.
		for(int i = 0;i < enemyList.Count - 1;i++)
		{
			if(enemyList[i].x > info.x)
			{
				enemyList.RemoveAt(enemyList.Count - 1);
				enemyList.Insert(i,info);
				_dynamicProgramming();
				_sortPointList();
				return;
			}
		}
		_dynamicProgramming();
		_sortPointList();
	}
	
}
