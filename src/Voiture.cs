/*
 * Moves the object each frame by m_Translate scaled by deltaTime until it has covered m_MaxMeters,
 * then snaps it back to its start and starts over. At 10 units per second with 50 meters, each run
 * takes 5 s.
 */
using UnityEngine;

public class Voiture : MonoBehaviour {

	Vector3 m_StartPos;
	public Vector3 m_Translate;
	float meterparcourus;

	public float m_MaxMeters = 50;

	void Start()
	{
		m_StartPos = transform.position;
		meterparcourus = 0;
	}

	// Update is called once per frame
	void Update () {
		if (meterparcourus < m_MaxMeters)
		{
			Vector3 translate = m_Translate * Time.deltaTime;
			meterparcourus += translate.magnitude;
			

			// Translate defaults to self space, so the direction of travel follows the object's
			// rotation.
			transform.Translate(translate);
		}
		else
		{
			meterparcourus = 0;
			transform.position = m_StartPos;
		}
	}
}
