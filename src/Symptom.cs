using UnityEngine;

/// <summary>
/// Base for every symptom: Initialize must run before Update, which reads m_Character.
/// </summary>
public class Symptom : MonoBehaviour
{
	protected Character m_Character; // le perso qui posséde le symptom
	protected CharacterVisual m_CharacterVisual; // values animés sur les poigons

	/*
	 * Interface public
	 */

	// Génération du terrible Virus
	public int m_Generation;
    public float m_TransmitChance = 1;

	#region OVERRIDE

	public virtual void Initialize(Character character, CharacterVisual characterVisual)
	{
		m_Character = character;
		m_CharacterVisual = characterVisual;
	}

	/// <summary>
	/// Update is public virtual so that subclasses extend it by calling base.Update.
	/// </summary>
	public virtual void Update()
	{
		
	}

	#endregion
}
