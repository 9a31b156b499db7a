/*
 * Fetches a 1-based level string from a LEVEL_ array field by reflection.
 */
using UnityEngine;

public class Levels {
	public string[] LEVEL_PACK1 = {};
	
	public Levels()
	{
	
	}
	
	public string GET_LEVEL(string P, int L)
	{
		return ((string[])this.GetType().GetField("LEVEL_" + P).GetValue(this))[L-1];
	}
}
