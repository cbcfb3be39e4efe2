/*
 * Keeps an ordered list of slot positions for worlds. moveNext and movePrevious rotate the list by
 * one, moveLeft and moveRight shift every slot along x by WorldConfig.getMoveDistance, and
 * getElement reads a slot with out-of-range indices sent to the ends.
 */
using UnityEngine;
using System.Collections;

public class WorldExchange : MonoBehaviour {
	
	int Count = 0;	
	
	ArrayList positionArray = new ArrayList();
	
	public void moveNext(int world = 0)
	{
		int count = positionArray.Count;
		
		// Rotates right: the last slot becomes the first and the rest move up one.
		Vector3 firstPosition = (Vector3)positionArray[count-1];
		
		for(int i=count -1;i>=1;i--)
		{
			positionArray[i] = positionArray[i-1];
		}
		
		positionArray[0] = firstPosition;
	}
	public void movePrevious(int world = 0)
	{
		int count = positionArray.Count;
		
		Vector3 firstPosition = (Vector3)positionArray[0];
		
		for(int i=0;i<=count-2;i++)
		{
			positionArray[i] = positionArray[i+1];
		}
		// Rotates left: the first slot goes to the end.
		positionArray[count-1] = firstPosition;
	}	
	public void moveLeft()
	{
		int count = positionArray.Count;
		
		for(int i=0;i<=count-1;i++)
		{
			Vector3 pos = (Vector3)positionArray[i];
			
			pos+= new Vector3(-WorldConfig.getMoveDistance(),0,0);
			
			positionArray[i] = pos;
		}
	}
	public void moveRight()
	{
		int count = positionArray.Count;
		
		for(int i=0;i<=count-1;i++)
		{
			
			Vector3 pos = (Vector3)positionArray[i];
			
			pos+= new Vector3(WorldConfig.getMoveDistance(),0,0);
			
			positionArray[i] = pos;
		}
	}	
	public void setWorldPosition(ArrayList positions)
	{
		// Keeps the caller's list, so the caller's changes to it show here.
		positionArray = positions;
	}	
	public void addElement(Vector3 ele)
	{
		positionArray.Add(ele);
		Debug.Log("-----------------");
		Debug.Log("pos : "+ele);
	}
	
	public Vector3 getElement(int index)
	{
		int count = positionArray.Count;
		
		// With seven slots, index -1 returns slot 6 and index 9 returns slot 0.
		if(index <= count-1 && index >=0)
		{
			return (Vector3)positionArray[index];
		}else if(index < 0)
		{
			return (Vector3)positionArray[count-1];
		}else if(index > count-1){
			return (Vector3)positionArray[0];
		}else
		{
			return Vector3.zero;
		}
	}
}
