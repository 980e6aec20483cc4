/*
 * Draws a cyan unit cube half a unit above this point, in the editor only.
 */
using UnityEngine;

public class CharacterPlacement : MonoBehaviour
{
    public void OnDrawGizmos()
    {
        if (!Application.isPlaying)
        {
            Gizmos.color = new Color(0f, 1f, 1f);
            Gizmos.DrawCube(transform.position + new Vector3(0f, 0.5f, 0f), Vector3.one);
        }
    }
}
