/*
 * Animates one pustule's scale under its SymptomPustule owner. Initialize stores the owner and a
 * random size factor, and GrowPustule then starts a coroutine. The coroutine follows the owner's
 * spawning curve for one second, then the wobbling curve. Initialize must run first, since the
 * coroutine reads the owner's curves and multiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pustule : MonoBehaviour
{
	private SymptomPustule m_SymtomPustule;
	private float m_Timer;
	private Vector3 m_Size;
	public Coroutine m_GrowPustule;
	private float m_SizeMultiplier;

	private float m_Lifetime = 1;

	public void Initialize(SymptomPustule sp)
	{
		m_SymtomPustule = sp;

		// Per-pustule factor between 0.5 and 1.5; it is multiplied with the owner's
		// m_SizeMultiplier.
		m_SizeMultiplier = Random.Range(0.5f, 1.5f);
	}

	void Update ()
	{
	}

	IEnumerator GrowPustules()
	{
		m_Size = this.transform.localScale;

		// Grow
		while(m_Timer < m_Lifetime)
		{
			m_Timer += Time.deltaTime;

			m_Size = Vector3.one * m_SymtomPustule.m_SpawningCurve.Evaluate(m_Timer) * m_SizeMultiplier * m_SymtomPustule.m_SizeMultiplier;


			this.transform.localScale = m_Size;

			yield return null;
		}

		// The timer only grows, so this loop keeps going until the object is destroyed or the
		// coroutine is stopped. Past the wobbling curve's last key, its wrap mode decides the
		// value.
		while(m_Timer >= m_Lifetime)
		{
			m_Timer += Time.deltaTime;

			m_Size = Vector3.one * m_SymtomPustule.m_WobblingCurve.Evaluate(m_Timer) * m_SizeMultiplier * m_SymtomPustule.m_SizeMultiplier;

			this.transform.localScale = m_Size;

			yield return null;
		}
	}

	public void GrowPustule()
	{
		m_GrowPustule = StartCoroutine(GrowPustules());
	}
}
