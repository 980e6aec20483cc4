/*
 * Passes trigger entries on to the character given to Initalize; before that call, triggers are
 * ignored.
 */
using UnityEngine;

public class TriggerContamination : MonoBehaviour
{
    private Character m_Character;

	public void Initalize(Character character)
	{
		m_Character = character;
	}

    private void OnTriggerEnter(Collider other)
    {
		if (m_Character != null)
		{
			m_Character.Collision(other);
		}
	}
}
