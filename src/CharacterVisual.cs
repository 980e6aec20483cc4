/*
 * Component with an empty Awake and no other members.
 */
using UnityEngine;

public class CharacterVisual : MonoBehaviour {

	void Awake () {
		
	}
}
