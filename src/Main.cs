/*
 * Sets up a level: it spawns one character per CharacterPlacement in the scene, makes the one at
 * the starting placement the player, and gives it the starting symptom. Other scripts read shared
 * game state through the static instance: the active character, the kill total, and the symptom
 * table used for weighted random picks. Awake resets the Folie flag and the debug setting before
 * any Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class SymptomInfo
{
	public GameObject m_Prefab;
	public Character.Skill m_Skill;
	/// <summary>
	/// Weight used by GetRandomSymptomInfo; an entry with 0 or less never goes into the pool.
	/// </summary>
	public int m_Chance = 1;
}

public class Main : MonoBehaviour
{
	public static Main instance;

	// New Character creation features:
	public GameObject m_CanvasUI;
	public GameObject m_CharacterPrefab;
	/// <summary>
	/// Index into m_SymptomInfos of the symptom given to the starting character.
	/// </summary>
	public int m_StartingSymptomInfoId;
	public SymptomInfo[] m_SymptomInfos;
	public Transform m_CharactersRoot;
	private CharacterPlacement[] m_CharactersPlacements;
	public CharacterPlacement m_StartingCharacterPlacement;
	private Character m_StartingCharacter;

	[Header("Score")]
	public int m_TotalKills; // les kills du personnage courant

	[HideInInspector]
	public Character m_ActiveCharacter;
    public int m_MinSymptomGenToMute = 1;
    public int m_MaxSymptomGenToMute = 3;

    public static bool DebugInfosShowed = true;
	public bool m_DebugInfoShowedInEditor = true;

	private void Awake()
	{
		instance = this;

        // Folie: reset
        SymptomFolie.isInsane = false;

        if (Application.isEditor)
			DebugInfosShowed = m_DebugInfoShowedInEditor;
		else
			DebugInfosShowed = false;

		// UI
		m_CanvasUI.SetActive(true);
	}

	private void Start()
	{
		CreateCharacters();
		// m_StartingCharacter is only set when m_StartingCharacterPlacement is among the
		// placements found, and these lines read it.
		Debug.Log("Starting Character : " + m_StartingCharacter.name);
		m_StartingCharacter.m_State = Character.CharacterState.Player;
		m_ActiveCharacter = m_StartingCharacter;

		// Ajouter un Symptom de départ au Premier personnage
		m_StartingCharacter.AddSymptom(m_SymptomInfos[m_StartingSymptomInfoId], 0); // 0 génération
	}

	void CreateCharacters()
	{
		// recup les CharacterPlacements
		m_CharactersPlacements = FindObjectsOfType<CharacterPlacement>();

		int index = 0;
		foreach (var placement in m_CharactersPlacements)
		{
			index++;

			// get stuffed
			GameObject characterGameObject = GameObject.Instantiate(m_CharacterPrefab);
			Character character = characterGameObject.GetComponent<Character>();
			character.transform.SetParent(m_CharactersRoot);
			character.transform.position = placement.transform.position;
			character.transform.rotation = placement.transform.rotation;
			character.transform.localScale = Vector3.one;
			// A placement named "HeroPlacement" gives a character named "Hero".
			character.name = placement.name.Replace("Placement", string.Empty);

			// All healthy nor;
			character.m_State = Character.CharacterState.Sane;

			if (placement == m_StartingCharacterPlacement)
			{
				m_StartingCharacter = character;
			}
		}
	}

	void Update()
	{
		// The cheat keys change the score only in the editor; the decrement stops at zero.
		if (Application.isEditor)
		{
			// CHEAT
			if (Input.GetKeyDown(KeyCode.Keypad6))
			{
				m_TotalKills += 1;
			}
			if (Input.GetKeyDown(KeyCode.Keypad5))
			{
				m_TotalKills = Mathf.Max(0, m_TotalKills - 1);
			}
		}
	}

	/// <summary>
	/// Each symptom not already present is added m_Chance times to a pool, then one slot is picked.
	/// Chances 1 and 3 make 4 slots, so the second symptom wins 3 times in 4. Returns null when
	/// every symptom is already present.
	/// </summary>
	public SymptomInfo GetRandomSymptomInfo(List<Symptom> existingSymptoms)
	{
		List<SymptomInfo> availableSymptomInfos = new List<SymptomInfo>();

		foreach (var si in m_SymptomInfos)
		{
			bool bSkip = false;
			// Check si un symptome du même genre existe déjà
			foreach (var es in existingSymptoms)
			{
				// Symptoms match by name, so a prefab's name must equal the name of the symptom
				// object made from it.
				if (si.m_Prefab.name == es.name)
				{
					bSkip = true;
					break;
				}
			}

			if (bSkip == false)
			{
				for (int i = 0; i < si.m_Chance; i++)
				{
					availableSymptomInfos.Add(si);
				}
			}
		}

		if (availableSymptomInfos.Count > 0)
		{
			int randomId = UnityEngine.Random.Range(0, availableSymptomInfos.Count);
			return availableSymptomInfos[randomId];
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Linear search by name; returns null when no prefab name matches.
	/// </summary>
	public SymptomInfo GetSymptomInfoBySymptom(Symptom symptom)
	{
		foreach (var si in m_SymptomInfos)
		{
			if (symptom.name == si.m_Prefab.name)
			{
				return si;
			}
		}

		return null;
	}
}
