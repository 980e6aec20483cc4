/*
 * Removes its own GameObject the moment it wakes, so anything carrying it never reaches play.
 */
using UnityEngine;

public class DestroyOnAwake : MonoBehaviour
{
    void Awake()
    {
        Destroy(this.gameObject);
    }
}
