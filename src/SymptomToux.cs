/*
 * Makes the character cough at random intervals while it is alive. A countdown starting between 1
 * and 2 seconds triggers Tousse, which plays a random clip through AudioManager and fires the
 * animator trigger. Then the next delay is picked.
 */
using UnityEngine;

public class SymptomToux : Symptom
{
	// Allier SFX
	public AudioClip[] m_TouxAudioClips;
	public AudioSource m_AudioSource;

	// Allier l'animation
	private float m_TouxTimer; // check si la toux s'est déjà effectuée
	public float m_NextTouxMintime = 0.5f;
	public float m_NextTouxMaxTime = 3f;

	public override void Initialize(Character character, CharacterVisual characterVisual)
	{
		base.Initialize(character, characterVisual);

		m_TouxTimer = 1 + UnityEngine.Random.value;
	}

	public override void Update()
	{
		base.Update();

		if (m_Character != null)
		{
			if(m_Character.m_State != Character.CharacterState.Dead)
			{
				if (m_TouxTimer > 0)
				{
					m_TouxTimer -= Time.deltaTime;

					if (m_TouxTimer < 0)
					{
						Tousse();
						// With the defaults, a random value of 0.5 and LifePercent 0.3: 0.5 +
						// 0.5*3/0.5 = 3.5 s until the next cough.
						m_TouxTimer = m_NextTouxMintime + UnityEngine.Random.value * m_NextTouxMaxTime / (m_Character.LifePercent + 0.2f);
					}
				}
			}
		}

	}

	public void Tousse()
	{
		AudioManager.PlayRandomSound(m_AudioSource, m_TouxAudioClips, 0.8f, 1.4f);
		// The trigger name must match the Animator parameter exactly, spelling included.
		m_Character.m_Animator.SetTrigger("Caugh");
	}
}
