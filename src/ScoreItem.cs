/*
 * Holds one score and a name that stays the placeholder until one is given, plus a comparer that
 * orders items by score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreItem
{
	public float score;
	public const string INSERT_NAME_INDICATOR = "----";
	
	public string name = INSERT_NAME_INDICATOR;
	
	
	public ScoreItem(float s, string n)
	{
		score = s;
		name = n;
	}
	public ScoreItem(float s)
	{
		score = s;
	}
	public ScoreItem(string n)
	{
		name = n;
	}
	public ScoreItem()
	{
	}

	public override string ToString()
	{
		return score.ToString() + "_" + name;
	}
}

public class ScoreItemOrder : IComparer<ScoreItem>
{
    public int Compare(ScoreItem i1, ScoreItem i2)
    {
		// Ascending order; Scores reverses the sorted list to put the highest first.
		return i1.score.CompareTo(i2.score);
    }
}
