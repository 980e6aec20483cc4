/*
 * Sets the shared static isInsane flag as soon as any character gets this symptom; Main clears it
 * each time a level wakes.
 */
using UnityEngine;

public class SymptomFolie : Symptom
{
	public static bool isInsane = false;


	#region OVERRIDES


	public override void Initialize(Character character, CharacterVisual characterVisual)
	{
		base.Initialize(character, characterVisual);
		isInsane = true;
	}

	#endregion
}
