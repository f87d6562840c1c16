/*
 * Empty class holding only a parameterless constructor.
 */
using UnityEngine;

public class Player {
	
	public Player()
	{
	}
}
