/*
 * Pushes rigidbodies hit by this object's particles: each collision event with that object adds a
 * force of ten times the particle's velocity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization; 

public class TestParticle : MonoBehaviour {
	public ParticleSystem part;
	public List<ParticleCollisionEvent> collisionEvents;

	void Start()
	{
		part = GetComponent<ParticleSystem>();
		collisionEvents = new List<ParticleCollisionEvent>();
	}

	void OnParticleCollision(GameObject other)
	{
		// Returns how many events were written into the reused list.
		int numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);
		Rigidbody rb = other.GetComponent<Rigidbody>();
		int i = 0;
		Debug.Log ("T");

		while (i < numCollisionEvents)
		{
			// Objects without a Rigidbody get no force.
			if (rb)
			{
				Vector3 force = collisionEvents[i].velocity * 10;
				rb.AddForce(force);
			}
			i++;
		}
	}
}
