/*
 * Changes the character's skin color and distorts its head. Initialize caches the skin material,
 * its current color and a random target color. While the character lives, LateUpdate blends
 * between the two colors by LifePercent, scales the head bone from a curve and now and then twists
 * the head. LateUpdate runs after the Animator has posed the bones, so these writes win that
 * frame.
 */
using UnityEngine;

public class SymptomCouleur : Symptom
{
	public Color[] m_Colors;

	private Material m_Material;
	private Color m_StartColor;
	private Color m_EndColor;

	public AnimationCurve m_HeadScaleCurve;
	public AnimationCurve m_BizareCurve;
	private Quaternion m_BizareOrientation = Quaternion.identity;

	public override void Initialize(Character character, CharacterVisual characterVisual)
	{
		base.Initialize(character, characterVisual);

		Debug.Log("SymptomCouleur set m_Material");
		// Reading .material gives this renderer its own material instance, so only this
		// character's skin changes.
		m_Material = m_Character.m_PeauRenderer.material;

		m_StartColor = m_Material.color;
		m_EndColor = GetRandomColor();

		m_BizareOrientation = m_Character.m_HeadBone.transform.rotation;
	}

	public override void Update()
	{
		base.Update();
	}

	public void LateUpdate()
	{
		if (m_Character.m_State != Character.CharacterState.Dead)
		{
			// LifePercent 0 gives the start color, 1 the random end color, 0.5 the halfway mix.
			Color col = Color.Lerp(m_StartColor, m_EndColor, m_Character.LifePercent);
			m_Material.color = col;

			// N'est pas lié à la souris, animé pour le moment
			m_Character.m_HeadBone.transform.localScale = Vector3.one * (m_HeadScaleCurve.Evaluate(m_Character.LifePercent));

			// The curve value is the chance of a twist in each frame; 0.1 gives about one twist
			// every ten frames.
			if (UnityEngine.Random.value < (m_BizareCurve.Evaluate(m_Character.LifePercent)))
			{
				// Rotates 20% of the way from the current head rotation toward a random one.
				m_BizareOrientation = Quaternion.Lerp(m_Character.m_HeadBone.transform.rotation, Random.rotation, 0.2f);
				m_Character.m_HeadBone.transform.rotation = m_BizareOrientation;
			}
		}
	}

	private Color GetRandomColor()
	{
		int colorId = UnityEngine.Random.Range(0, m_Colors.Length);
		return m_Colors[colorId];
	}
}
