/*
 * ArrayMove and ArrayScale each keep a ring of Vector3 slots in a static list, shared by every
 * instance including the static instance. initArray replaces the list's contents. getElement reads
 * a slot with one-step wraparound, and moveNext and movePrevious rotate the ring by one place.
 */
using UnityEngine;
using System.Collections;

public class ArrayMove : MonoBehaviour {
	
	public static ArrayList array = new ArrayList();
	
	public static ArrayMove instance = new ArrayMove();
	
	public void initArray(ArrayList arrayList){
		
		array.Clear();
		
		foreach (Vector3 pos in arrayList)
		{
			array.Add(pos);			
		}
	}
	
	public Vector3 getElement(int index){
		
		// Any negative index returns the last element and any index past the end returns the
		// first, so -1 and -5 both give the last. An empty list throws.
		if(index < 0){
			return (Vector3)array[array.Count-1];
		}
		
		if(index > array.Count-1){
			return (Vector3)array[0];
		}
		
		return (Vector3)array[index];
	}
	
	public void moveNext(){
		
		int count = array.Count;
		
		Vector3 first = (Vector3)array[0];
		
		// Rotates left: [a, b, c] becomes [b, c, a].
		for(int i=0; i<=count-2; i++){	
			array[i] = array[i+1];			 
		}	
		
		array[count-1] = first;
	}
	
	public void movePrevious(){
		
		int count = array.Count;
		
		Vector3 last = (Vector3)array[count-1];
		
		// Rotates right: [a, b, c] becomes [c, a, b].
		for(int i=count-1; i>=1; i--){	
			array[i] = array[i-1];			 
		}	
		
		array[0] = last;
	}
}

public class ArrayScale : MonoBehaviour {
	
	/// <summary>
	/// Private here, unlike ArrayMove's public list; the methods below behave exactly as
	/// ArrayMove's.
	/// </summary>
	private static ArrayList array = new ArrayList();
	
	public static ArrayScale instance = new ArrayScale();
	
	public void initArray(ArrayList arrayList){
		
		array.Clear();
		
		foreach (Vector3 scale in arrayList)
		{
			array.Add(scale);			
		}
	}
	
	public Vector3 getElement(int index){
		
		if(index < 0){
			return (Vector3)array[array.Count-1];
		}
		
		if(index > array.Count-1){
			return (Vector3)array[0];
		}
		
		return (Vector3)array[index];
	}
	
	public void moveNext(){
		
		int count = array.Count;
		
		Vector3 first = (Vector3)array[0];
		
		for(int i=0; i<=count-2; i++){	
			array[i] = array[i+1];			 
		}	
		
		array[count-1] = first;
	}
	
	public void movePrevious(){
		
		int count = array.Count;
		
		Vector3 last = (Vector3)array[count-1];
		
		for(int i=count-1; i>=1; i--){	
			array[i] = array[i-1];			 
		}	
		
		array[0] = last;
	}
}
