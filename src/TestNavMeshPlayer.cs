/*
 * Moves this object on the XZ plane from the Horizontal and Vertical axes, at one unit per second
 * at full input. Space samples the navmesh near a random point.
 */
using UnityEngine;
using UnityEngine.AI;

public class TestNavMeshPlayer : MonoBehaviour
{
	public NavMeshAgent m_NavMeshAgent;
	public Transform m_SPhere;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			Vector3 randomPosition = Random.insideUnitCircle * 10;
			randomPosition.y = 0;

			NavMeshHit navMeshHit;
			// Searches within 5 units of the point, limited by a mask built from the "Walkable"
			// area's index.
			NavMesh.SamplePosition(randomPosition, out navMeshHit, 5, 1 << NavMesh.GetAreaFromName("Walkable"));
		}

		transform.position += new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * Time.deltaTime;
	}
}
