/*
 * Forwards each trigger entry to the assigned Character's Collision method.
 */
using UnityEngine;

public class CharacterRigidBody : MonoBehaviour
{
    public Character m_Character;

    private void OnTriggerEnter(Collider other)
    {
        m_Character.Collision(other);
    }
}
