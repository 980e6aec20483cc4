/*
 * Adds no behavior to the base Symptom; both overrides only call the base methods.
 */
using UnityEngine;

public class SymptomHallucination : Symptom {

	public override void Initialize(Character character, CharacterVisual characterVisual)
	{
		base.Initialize(character, characterVisual);
	}

	public override void Update()
	{
		base.Update();
	}
}
