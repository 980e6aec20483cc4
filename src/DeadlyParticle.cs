/*
 * Attached to a particle system, this contaminates sane characters that its particles hit and
 * sometimes leaves splatter where particles hit the ground. It destroys its own object once every
 * particle has died. The splatter emitter and the decal pool both come from the ParticleDecalsPool
 * singleton in Start, so that singleton must exist before this component starts. Ground collisions
 * all reuse one event list.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeadlyParticle : MonoBehaviour
{
    private ParticleSystem m_ParticleSystem;

    private ParticleSystem m_SplatterParticles;

    private ParticleDecalsPool m_SplatDecalsPool;

    /// <summary>
    /// Buffer that GetCollisionEvents refills for each ground hit, so no new list is made per
    /// collision.
    /// </summary>
    private List<ParticleCollisionEvent> m_CollisionEvents;

    public bool m_Splatter = true;

    public bool m_IsDeadly = true;

    public bool m_DestroyOnFinish = true;

    private void Awake()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    private void Start()
    {
        m_SplatterParticles = ParticleDecalsPool.instance.m_SplatterParticle;
        m_SplatDecalsPool = ParticleDecalsPool.instance;

        m_CollisionEvents = new List<ParticleCollisionEvent>();
    }

    private void Update()
    {
        if (m_DestroyOnFinish)
        {
            // IsAlive stays true while the system emits or still has live particles, so the object
            // lasts until the last particle fades.
            if (m_ParticleSystem.IsAlive() == false)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void OnParticleCollision(GameObject other)
    {
        // If it's a character
        if (m_IsDeadly)
            if (other.layer == 10)
            {
                // GetComponentInParent finds the character even when the collider hit belongs to a
                // child of the character's object.
                Character character = other.GetComponentInParent<Character>();
                if (character != null)
                {
                    // Only Sane characters are contaminated, and the contamination always goes
                    // through the active character, not through whoever emitted the particle.
                    if (character.m_State == Character.CharacterState.Sane)
                        Main.instance.m_ActiveCharacter.Contaminate(character);
                }
            }

        // Splatter on the ground
        if (m_Splatter)
            if (other.layer == 11)
            {
                m_ParticleSystem.GetCollisionEvents(other, m_CollisionEvents);

                for (int i = 0; i < m_CollisionEvents.Count; i++)
                {
                    // Random.value lies in 0..1, so each collision event has about a 10% chance to
                    // splat; 20 events give about 2 splats.
                    if (Random.value > 0.9f)
                    {
                        EmitParticleAtLocation(m_CollisionEvents[i]);
                    }
                }
            }
    }

    private void EmitParticleAtLocation(ParticleCollisionEvent particleCollisionEvent)
    {
        // One shared splatter system is moved to each intersection before emitting one particle,
        // so each emit in the loop lands at its own point.
        m_SplatterParticles.transform.position = particleCollisionEvent.intersection;
        m_SplatterParticles.Emit(1);
    }
}
