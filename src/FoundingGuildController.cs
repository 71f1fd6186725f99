/*
 * Declares a class with only an empty constructor.
 */
using UnityEngine;
public class FoundingGuildController
{
	public FoundingGuildController()
	{
	}
}
