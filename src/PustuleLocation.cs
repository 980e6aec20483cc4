using UnityEngine;

public class PustuleLocation : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Drawn only in edit mode, as 0.1-unit green spheres that mark where pustules can appear.
	/// </summary>
	void OnDrawGizmos()
	{
		if (Application.isPlaying == false)
		{
			Gizmos.color = Color.green;
			Gizmos.DrawSphere(transform.position, 0.1f);
		}
	}
}
