using UnityEngine;

/// <summary>
/// Holds the single splatter system that DeadlyParticle moves to each hit on the ground.
/// </summary>
public class ParticleDecalsPool : MonoBehaviour
{
    public static ParticleDecalsPool instance;

    public ParticleSystem m_SplatterParticle;

    void Awake()
    {
        instance = this;
    }
}
