/*
 * Runs a list of sequence elements one at a time: each call updates only the head element and
 * drops it once it reports done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class DojoSequencer
{
	private List<SequenceElement> mSequenceList = null;
	

	public DojoSequencer(List<SequenceElement> sequenceList)
	{
		mSequenceList = sequenceList;
	}
	
	
	public void InsertSequence(SequenceElement seq)
	{
		// Index 1 places the new element right after the running head.
		mSequenceList.Insert(1, seq);
	}
	
	
	public void RemoveSequencesWithTag(string tag)
	{
		int count = 0;
		// The index advances only when an element is kept, because RemoveAt shifts the next
		// element into the same slot.
		while(mSequenceList.Count >0 && count < mSequenceList.Count)
		{
			if(mSequenceList[count].tag == tag)
			{
				mSequenceList.RemoveAt(count);
			}
			else
			{
				count++;
			}
		}	
	}
	
	
	public bool Update()
	{
		if(mSequenceList.Count == 0)
		{
			return true;
		}
		else
		{
			if(mSequenceList[0].Update())
			{
				mSequenceList.RemoveAt(0);
			}
		}
		
		return false;
	}
}
