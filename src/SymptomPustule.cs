/*
 * Grows pustules on its character over time. While the character is alive, Update counts down a
 * timer; at zero it spawns a pustule at a random PustuleLocation and picks a new delay. Each
 * Pustule reads this component's curves and size multiplier to animate itself. Space plays the pop
 * particle effect whatever the character's state.
 */
using System.Collections.Generic;
using UnityEngine;

public class SymptomPustule : Symptom
{
    [HideInInspector]
	public List<Pustule> m_Pustules;

	public AnimationCurve m_SpawningCurve;
	public AnimationCurve m_WobblingCurve;

	public ParticleSystem m_PustuleParticle;

	public GameObject m_PustulePrefab;

	[Space]
	public float m_NextPustuleMinTime;
	public float m_NextPustuleMaxTime;
	private float m_PustuleTimer;


	// Audio Squish
	public AudioClip[] m_SquishAudioClips;
	public AudioSource m_AudioSource;
	
	public float m_SizeMultiplier = 1;
    #region OVERRIDES

    public override void Initialize(Character character, CharacterVisual characterVisual)
	{
		base.Initialize(character, characterVisual);

		// The first pustule appears half a second after Initialize.
		m_PustuleTimer = 0.5f;
	}

	public override void Update()
	{
		base.Update();

        // The countdown only runs while the timer is positive, so a new delay of exactly zero
        // stops further spawns.
        if (m_PustuleTimer > 0)
		{
			if(m_Character.m_State != Character.CharacterState.Dead)
			{

				m_PustuleTimer -= Time.deltaTime;

				if (m_PustuleTimer < 0)
				{
					AddPustule();

					// Division comes before addition: with min 1, max 4, a random value of 0.5 and
					// LifePercent 0.8, the delay is 1 + 2/1.0 = 3 s. At LifePercent 0 the divisor
					// is 0.2, giving 1 + 10 = 11 s.
					m_PustuleTimer = m_NextPustuleMinTime + UnityEngine.Random.value * m_NextPustuleMaxTime / (m_Character.LifePercent + 0.2f);
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Space))
		{
			PopPustule();
		}
	}

	#endregion

	private void PopPustule()
	{
		m_PustuleParticle.Play();
	}

	public void AddPustule()
	{
		GameObject go = GameObject.Instantiate(m_PustulePrefab);
		Pustule pustule = go.GetComponent<Pustule>();

		PustuleLocation pl = m_Character.GetRandomPustuleLocation();
		// With no location the new pustule is destroyed.
		if (pl != null)
		{
			pustule.transform.SetParent(pl.transform);
			pustule.transform.localPosition = Vector3.zero;
			pustule.transform.localRotation = Quaternion.identity;

			pustule.Initialize(this);

			pustule.GrowPustule();
		}
		else
		{
			// With no location on the character, the new pustule is destroyed at once.
			GameObject.Destroy(go);
		}
	}

	public void PlaySoundSquish()
	{
		AudioManager.PlayRandomSound(m_AudioSource, m_SquishAudioClips, 0.8f, 1.2f);
	}
}
