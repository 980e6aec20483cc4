/*
 * Drives one crowd member through sane, player, contaminated and dead states. Update dispatches on
 * m_State: sane characters wander or flee from Main.instance's active character through the
 * NavMeshAgent, the player is moved directly from the input axes, and contaminated ones follow the
 * player. Player and contaminated characters age until Die. Contaminate hands control to a touched
 * sane character, carries symptoms over by chance and may add a mutated one. Speeds and life spans
 * come from curves evaluated at Main.instance.m_TotalKills, and Collision is fed by trigger
 * components on the body.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Character : MonoBehaviour
{
    public enum CharacterState { Sane, Player, Contanimated, Dead }
    public enum CharacterSaneState { Walking, RunFrom }
    public enum Skill { None, Eternuer, Vomir, Pustule }

    [HideInInspector]
    public CharacterState m_State;

    private CharacterSaneState m_CharacterSaneState;

    /// <summary>
    /// GetPlayerSpeed evaluates this at the total kill count and scales it by
    /// m_PlayerSpeedMultiplier; the life-span and flee-speed curves below work the same way.
    /// </summary>
    public AnimationCurve m_PlayerSpeed_Curve;
    /// <summary>
    /// Grows while the player moves and shrinks while idle, staying within 0 to
    /// m_PlayerMaxAccelBonus. Speed is multiplied by (bonus + 1), and Contaminate passes the bonus
    /// to the next player.
    /// </summary>
    [HideInInspector]
    public float m_PlayerAccelBonus;
    [HideInInspector]
    public float m_LifeTime;

    public AnimationCurve m_LifeDuration_Curve;
    public AnimationCurve m_RunFromPlayer_Curve;

    [Header("Gameplay : Player")]
    public float m_PlayerSpeedMultiplier = 1f;
    public float m_PlayerAccelRate = 0.1f;
    public float m_PlayerMaxAccelBonus = 2f;

    /// <summary>
    /// Set in Awake from the kill count at spawn, and reset in Contaminate when this character
    /// becomes the player.
    /// </summary>
    [HideInInspector]
    public float m_LifeDuration = 10f;
    public float m_LifeDurationMultiplier = 1f;

    [Header("Gameplay : NonPlayer")]
    public float m_NPC_WalkingSpeed = 1f;
    public float m_NPC_FollowPlayerSpeed = 3f;
    public float m_NPC_RunFromPlayerSpeedMultiplier = 1f;
    public float m_RunDistance = 5f;
    public float m_RunFromMultiply = 1f;

    public float LifePercent
    {
        get { return m_LifeTime / m_LifeDuration; }
    }

    public float LifeRemainingSeconds
    {
        get { return m_LifeDuration - m_LifeTime; }
    }

    [Header("Objects")]
    public Transform m_SymptomRoot;
    [HideInInspector]
    public List<Symptom> m_Symptoms = new List<Symptom>();

    public Animator m_Animator;

    public Transform m_Canvas;
    public Text m_StateText;


    [Header("Used by symptoms")]
    public Renderer m_PeauRenderer;
    public ParticleSystem m_SneezeParticles;
    [HideInInspector]
    public PustuleLocation[] m_PustuleLocations;

    public GameObject m_PusPrefab;
    public GameObject m_Tete;
    public Rigidbody m_Casquette;
    public Rigidbody m_Lunettes;
    public GameObject m_Cheveux;
    public ParticleSystem m_GerbeSang;

    public Transform m_HeadBone;

    [Header("Customization")]
    public GameObject[] m_CustomObjects;
    public GameObject m_YeuxMorts;
    public Material[] m_CustomBodyMaterials;

    [Header("Animation Tweaking")]
    public float m_PlayerOrientationDelay = 0.05f;
    public float m_WalkingOrientationDelay = 0.01f;
    public float m_RunningOrientationDelay = 0.05f;
    

    /// <summary>
    /// Filled by GetComponentsInChildren, so it includes a Rigidbody on this object itself;
    /// SetRaggDollEnabled toggles all of them together.
    /// </summary>
    private Rigidbody[] m_RigidBodies;

    private Vector3 m_Direction = Vector3.zero;

    private Skill m_Skill;

    private bool m_RagdollEnabled;
    private Quaternion m_TargetOrientation = Quaternion.identity;

    private CharacterVisual m_CharacterVisual;
    private NavMeshAgent m_NavMeshAgent;
    private Rigidbody m_RigidBody;

    [Header("Audio")]
    public AudioSource m_WalkingAudioSource;
    public AudioSource m_DieAudioSource;
    public AudioClip[] m_DieAudioClips;
    public AudioClip[] m_FallAudioClips;
    public AudioClip[] m_ExplodeAudioClips;

    public AudioSource m_SneezeAudioSource;
    public AudioClip[] m_SneezeAudioClips;

    public AudioSource m_ZombieAudioSource;
    public AudioClip[] m_ZombieAudioClips;


    void Awake()
    {
        m_NavMeshAgent = GetComponent<NavMeshAgent>();
        m_RigidBody = GetComponent<Rigidbody>();
        m_RigidBodies = GetComponentsInChildren<Rigidbody>();

        m_PustuleLocations = GetComponentsInChildren<PustuleLocation>();
        foreach (TriggerContamination trigger in GetComponentsInChildren<TriggerContamination>())
        {
            trigger.Initalize(this);
        }

        SetRaggDollEnabled(false);

        m_YeuxMorts.SetActive(false);

        // Seeds UpdateSpeed so the first frame measures movement from the spawn point rather than
        // from the origin.
        m_PreviousPos = transform.position;

        // Main.instance must already exist here, because the duration curve is read at the current
        // kill count.
        m_LifeDuration = GetLifeDuration();

        CustomizeCharacter();
    }


    private float GetPlayerSpeed()
    {
        return m_PlayerSpeed_Curve.Evaluate(Main.instance.m_TotalKills) * m_PlayerSpeedMultiplier;
    }

    private float GetLifeDuration()
    {
        return m_LifeDuration_Curve.Evaluate(Main.instance.m_TotalKills) * m_LifeDurationMultiplier;
    }

    private float GetRunFromPlayerSpeed()
    {
        return m_RunFromPlayer_Curve.Evaluate(Main.instance.m_TotalKills) * m_NPC_RunFromPlayerSpeedMultiplier;
    }


    void Start()
    {
        SetNewRandomWalkToPos();
        m_Canvas.gameObject.SetActive(Main.DebugInfosShowed);
        m_Animator.speed = Random.Range(0.9f, 1.1f);
    }

    public void AddSymptom(SymptomInfo symptomInfo, int generation)
    {
        GameObject prefab = symptomInfo.m_Prefab;
        GameObject go = GameObject.Instantiate(prefab);
        Symptom symptom = go.GetComponent<Symptom>();
        symptom.transform.SetParent(m_SymptomRoot);
        symptom.transform.localPosition = Vector3.zero;
        symptom.transform.localRotation = Quaternion.identity;
        symptom.transform.localScale = Vector3.one;
        // Replaces the "(Clone)" name that Instantiate gives, so lookups by prefab name such as
        // "SymptomFolie" match.
        symptom.name = prefab.name;
        symptom.m_Generation = generation;

        m_Symptoms.Add(symptom);

        // Only symptoms with a skill change m_Skill; when several do, the most recently added one
        // sets it.
        if (symptomInfo.m_Skill != Skill.None)
        {
            m_Skill = symptomInfo.m_Skill;
        }

        symptom.Initialize(this, m_CharacterVisual);

        GaugeAndScore.instance.RefreshSymptomPictos();
    }

    private void CustomizeCharacter()
    {
        // Keeps one random entry of m_CustomObjects active and hides the rest; with an empty array
        // the loop does nothing.
        int custom = Random.Range(0, m_CustomObjects.Length);
        for (int i = 0; i < m_CustomObjects.Length; i++)
        {
            GameObject custonObject = m_CustomObjects[i];
            if (i != custom && custonObject != null)
            {
                custonObject.SetActive(false);
            }
        }

        SkinnedMeshRenderer[] renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        // An empty m_CustomBodyMaterials array makes the index below throw. Assigning
        // sharedMaterial puts the same material asset on every skinned mesh instead of a
        // per-renderer copy.
        int customMaterialID = Random.Range(0, m_CustomBodyMaterials.Length);
        Material customMaterial = m_CustomBodyMaterials[customMaterialID];

        foreach(Renderer renderer in renderers)
        {
            renderer.sharedMaterial = customMaterial;
        }

    }

    /// <summary>
    /// The state-specific update runs first and turns a living character. Debug canvas and animator
    /// speed follow every frame in every state.
    /// </summary>
    void Update()
    {
        switch (m_State)
        {
            case CharacterState.Sane:
                UpdateSane();
                break;
            case CharacterState.Player:
                UpdatePlayer();
                break;
            case CharacterState.Contanimated:
                UpdateContaminated();
                break;
            case CharacterState.Dead:
                UpdateDead();
                break;
            default:
                break;
        }
        UpdateCanvas();
        UpdateSpeed();
    }

    private float m_CurrentAnimatorSpeed = 0;
    public float m_SpeedAnimatorMultiplier = 1f;
    [HideInInspector]
    public float m_PlayerSpeed;

    Vector3 m_PreviousPos;
    private void UpdateSpeed()
    {
        Vector3 movementDir = transform.position - m_PreviousPos;
        m_PreviousPos = transform.position;
        // Converts the frame's displacement to units per second, scales it and clamps it to 0..1.
        // A player moving 0.075 per frame at 60 frames per second travels 4.5 units per second,
        // which clamps to 1 when the multiplier is 1.
        float speed = Mathf.Clamp01(movementDir.magnitude * m_SpeedAnimatorMultiplier / Time.deltaTime);
        // Moves 20 percent of the way to the new value each frame, smoothing the animator's Speed
        // parameter.
        m_CurrentAnimatorSpeed = Mathf.Lerp(m_CurrentAnimatorSpeed, speed, 0.2f);
        m_Animator.SetFloat("Speed", m_CurrentAnimatorSpeed);
    }

    void LateUpdate()
    {
        SafetyNet();
    }

    void SafetyNet()
    {
        // Anything below y of -1 is put back at height 0.1, keeping x and z.
        if(transform.position.y < -1f)
        {
            Debug.Log("<Color=yellow>SafetyNet!! " + name + "</color>");
            transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
        }
    }

    void UpdateSane()
    {
        // With no active character, the agent keeps its last destination and only the orientation
        // is updated.
        if (Main.instance.m_ActiveCharacter != null)
        {
            // Within m_RunDistance of the active character the character flees; otherwise it keeps
            // wandering.
            if (Vector3.Distance(transform.position, Main.instance.m_ActiveCharacter.transform.position) < m_RunDistance)
            {
                m_CharacterSaneState = CharacterSaneState.RunFrom;
                RunFrom(Main.instance.m_ActiveCharacter.transform);
            }
            else
            {
                m_CharacterSaneState =  CharacterSaneState.Walking;
                WalkRandom();
            }
        }
        UpdateOrientation();
    }

    void UpdatePlayer()
    {
        int inverse = SymptomFolie.isInsane ? -1 : 1;

        // With a curve value of 3 and a bonus of 0.5, m_PlayerSpeed is 4.5; CameraManager also
        // reads this field.
        m_PlayerSpeed = GetPlayerSpeed() * (m_PlayerAccelBonus + 1f);

        // Dividing by 60 gives a fixed step per frame. At full input and speed 4.5, the character
        // moves 0.075 units per frame.
        float horizontal = inverse * Input.GetAxis("Horizontal") * m_PlayerSpeed / 60f;
        float vertical = inverse * Input.GetAxis("Vertical") * m_PlayerSpeed / 60f;

        Vector3 playerMovement = new Vector3(horizontal, 0f, vertical);
        Vector3 direction = playerMovement.normalized;
        if (playerMovement.magnitude > 0f && direction.magnitude > 0.1f)
        {
            // The bonus rises by m_PlayerAccelRate per second while moving; with the defaults 0.1
            // and 2, it takes 20 seconds to reach its cap.
            m_PlayerAccelBonus = Mathf.Clamp(m_PlayerAccelBonus + (m_PlayerAccelRate * Time.deltaTime), 0f, m_PlayerMaxAccelBonus);
            // The target faces opposite to the movement direction, the same convention the NPC
            // movement methods use.
            m_TargetOrientation = Quaternion.LookRotation(-direction, Vector3.up);

            if(!m_WalkingAudioSource.isPlaying)
            {
                // Pitch follows the smoothed animator speed, from 0.7 at rest to 1.4 at full
                // speed, and is only set when a new play starts.
                m_WalkingAudioSource.pitch = 0.7f + m_CurrentAnimatorSpeed * 0.7f;
                m_WalkingAudioSource.Play();
            }   
        }
        else
        {
            // Decays ten times faster than it grows: from 2 at the default rate, it reaches 0 in 2
            // seconds.
            m_PlayerAccelBonus = Mathf.Clamp(m_PlayerAccelBonus - (m_PlayerAccelRate * 10 * Time.deltaTime), 0f, m_PlayerMaxAccelBonus);
        }
        transform.position = transform.position + playerMovement;
        UpdateOrientation();
        UpdateLife();

        if (Input.GetKeyDown(KeyCode.Space))
        {
            UseSkill();
        }
    }

    void UpdateContaminated()
    {
        if (Main.instance.m_ActiveCharacter != null)
        {
            Follow(Main.instance.m_ActiveCharacter.transform);
        }
        UpdateOrientation();
        UpdateLife();
    }

    void UpdateDead()
    {

    }

    void UpdateLife()
    {
        m_LifeTime += Time.deltaTime;
        if (m_LifeTime > m_LifeDuration)
        {
            Die();
        }
    }

    void UpdateOrientation()
    {
        // Player, contaminated and dead characters use m_PlayerOrientationDelay; only sane ones
        // pick a delay by their sub-state.
        float delay = m_PlayerOrientationDelay;
        if(m_State == CharacterState.Sane)
        {
            switch (m_CharacterSaneState)
            {
                case CharacterSaneState.Walking:
                    delay = m_WalkingOrientationDelay;
                    break;
                case CharacterSaneState.RunFrom:
                    delay = m_RunningOrientationDelay;
                    break;
            }
        }
        // The Slerp factor is delay times frame time, so with 0.05 at 60 frames per second each
        // frame turns about 0.08 percent of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, m_TargetOrientation, delay * Time.deltaTime);
    }

    /// <summary>
    /// Called from CharacterRigidBody's trigger callback. A player touching a sane character's
    /// layer 10 collider contaminates it, and any living character touching a layer 12 collider
    /// dies.
    /// </summary>
    public void Collision(Collider other)
    {
        if (m_State == CharacterState.Player && other.gameObject.layer == 10)
        {
            Character character = other.GetComponentInParent<Character>();
            if (character != null && character.m_State == CharacterState.Sane)
            {
                Contaminate(character);
            }
        }
        if (other.gameObject.layer == 12)
        {
            if (m_State != CharacterState.Dead)
            {
                Die();
            }
        }
    }

    private void Die()
    {
        // Only the player's death shows the game over screen; the state is checked before it is
        // overwritten below.
        if (m_State == CharacterState.Player)
        {
            GaugeAndScore.instance.ShowGameOver();
        }

        m_State = CharacterState.Dead;
        m_NavMeshAgent.velocity = Vector3.zero;
        m_NavMeshAgent.isStopped = true;
        m_NavMeshAgent.updatePosition = false;
        m_NavMeshAgent.updateRotation = false;
        SetRaggDollEnabled(true);
        m_YeuxMorts.SetActive(true);


        // The head always bursts with the "SymptomCouleur" symptom; otherwise it bursts with a 20
        // percent chance, when Random.value is above 0.8.
        if (hasSymptom("SymptomCouleur") || Random.value > 0.8f)
        {
            ExplodeHead();
            AudioManager.PlayRandomSound(m_DieAudioSource, m_ExplodeAudioClips);
        }
        else
        {
            AudioManager.PlayRandomSound(m_DieAudioSource, m_DieAudioClips);
        }

        // The fall clip plays half a second later on the same source, replacing the death clip if
        // that is still playing.
        StartCoroutine(SoundAfterDead());
    }

    public IEnumerator SoundAfterDead()
    {
        yield return new WaitForSeconds(0.5f);
        AudioManager.PlayRandomSound(m_DieAudioSource, m_FallAudioClips);
    }

    public void ExplodeHead()
    {
        m_Tete.gameObject.SetActive(false);
        m_Cheveux.SetActive(false);
        m_YeuxMorts.SetActive(false);

        var pustules = GetComponentsInChildren<Pustule>();
        foreach (Pustule pustule in pustules)
        {
            pustule.gameObject.SetActive(false);
        }

        m_Lunettes.transform.SetParent(null);
        m_Lunettes.isKinematic = false;
        m_Lunettes.AddForce(Vector3.up * 100);
        m_Lunettes.transform.localScale = Vector3.one * 1.5f;

        m_Casquette.transform.SetParent(null);
        m_Casquette.transform.localScale = Vector3.one;
        m_Casquette.isKinematic = false;
        m_Casquette.AddForce(Vector3.up * 100);

        m_GerbeSang.Play();
    }

    bool hasSymptom(string symptomName)
    {
        foreach (Symptom symptom in m_Symptoms)
        {
            if (symptom.name == symptomName)
                return true;
        }
        return false;
    }

    public void Contaminate(Character contaminatedCharacter)
    {
        // The count goes up before GetLifeDuration below, so the new player's life span uses the
        // new kill count.
        Main.instance.m_TotalKills++;
        m_State = CharacterState.Contanimated;

        contaminatedCharacter.m_State = CharacterState.Player;
        contaminatedCharacter.m_NavMeshAgent.velocity = Vector3.zero;
        contaminatedCharacter.m_NavMeshAgent.isStopped = true;
        contaminatedCharacter.m_LifeDuration = GetLifeDuration();
        // The acceleration bonus carries over, so hopping between bodies keeps the speed already
        // built up.
        contaminatedCharacter.m_PlayerAccelBonus = m_PlayerAccelBonus;

        // Plays this character's zombie clips through the newly controlled character's audio
        // source.
        AudioManager.PlayRandomSound(contaminatedCharacter.m_ZombieAudioSource, m_ZombieAudioClips, 0.9f, 1.1f);

        m_Animator.SetBool("Zombie", true);

        Main.instance.m_ActiveCharacter = contaminatedCharacter;

        // Large start value: if nothing is transmitted, it stays above any mutation draw, so a
        // mutation is tried.
        int lowestSymtomGen = 1000000;


        foreach (Symptom symptom in m_Symptoms)
        {
            // Each symptom passes independently with its own chance, one generation older than it
            // is in this character.
            bool willTransmit = Random.value < symptom.m_TransmitChance;

            if (willTransmit)
            {
                int generation = symptom.m_Generation + 1;
                contaminatedCharacter.AddSymptom(Main.instance.GetSymptomInfoBySymptom(symptom), generation);
                // Tracks the youngest transmitted symptom. For example, generations 3 and 5 give
                // 3, and a draw of 2 then allows a mutation.
                lowestSymtomGen = Mathf.Min(lowestSymtomGen, generation);
            }
            else
            {
                if (symptom.name == "SymptomFolie")
                {
                    // Clears the static flag when this symptom stays behind, so the new player's
                    // controls are not reversed.
                    SymptomFolie.isInsane = false;
                }
            }
        }

        //Mutation
        int mutationGen = Random.Range(Main.instance.m_MinSymptomGenToMute, Main.instance.m_MaxSymptomGenToMute);
        // Mutation needs every transmitted symptom older than a random threshold. With min 2 and
        // max 5 the draw gives 2 to 4.
        if (lowestSymtomGen > mutationGen)
        {
            // Receives this character's symptom list; on a null result nothing is added.
            SymptomInfo symptomInfo = Main.instance.GetRandomSymptomInfo(m_Symptoms);
            if(symptomInfo != null)
            {
                contaminatedCharacter.AddSymptom(symptomInfo, 0);
                Debug.Log("MUTE : ajout d'un nouveau symptome : " + symptomInfo.m_Prefab.name);
            }
        }

    }

    public void RunFrom(Transform player)
    {
        // The flee point lies m_RunFromMultiply units behind the forward axis; SamplePosition
        // searches the Walkable area within 5 units of it.
        Vector3 runDirection = transform.position - transform.forward * m_RunFromMultiply;
        NavMeshHit hit;
        NavMesh.SamplePosition(runDirection, out hit, 5f, 1 << NavMesh.GetAreaFromName("Walkable"));

        m_NavMeshAgent.speed = GetRunFromPlayerSpeed();
        m_NavMeshAgent.isStopped = false;
        m_NavMeshAgent.SetDestination(hit.position);

        // Facing toward the active character keeps the travel direction, which is opposite to the
        // facing, pointed away from it.
        Vector3 direction = (transform.position - Main.instance.m_ActiveCharacter.transform.position).normalized;
        m_TargetOrientation = Quaternion.LookRotation(-direction, Vector3.up);
    }

    Vector3 walkTo;
    public void WalkRandom()
    {
        // A new wander point is chosen once within 1 unit of the current one; the destination is
        // re-sampled every frame.
        if (Vector3.Distance(transform.position, walkTo) < 1f)
        {
            SetNewRandomWalkToPos();
        }

        NavMeshHit hit;
        NavMesh.SamplePosition(walkTo, out hit, 5f, 1 << NavMesh.GetAreaFromName("Walkable"));

        m_NavMeshAgent.speed = m_NPC_WalkingSpeed;
        m_NavMeshAgent.isStopped = false;
        m_NavMeshAgent.SetDestination(hit.position);

        // The target faces from walkTo back toward the character, opposite to its travel.
        Vector3 direction = (transform.position - walkTo).normalized;
        m_TargetOrientation = Quaternion.LookRotation(direction, Vector3.up);
    }

    private void SetNewRandomWalkToPos()
    {
        // Picks a point up to 5 units away and flattens it to y of 0.
        walkTo = transform.position + Random.insideUnitSphere * 5f;
        walkTo.y = 0f;
    }

    public void Follow(Transform player)
    {
        m_NavMeshAgent.speed = m_NPC_FollowPlayerSpeed;

        NavMeshHit hit;

        NavMesh.SamplePosition(player.position, out hit, 5f, 1 << NavMesh.GetAreaFromName("Walkable"));
        m_NavMeshAgent.isStopped = false;
        // Restores position updates, which Die switches off.
        m_NavMeshAgent.updatePosition = true;
        m_NavMeshAgent.SetDestination(hit.position);

        Vector3 direction = (transform.position - Main.instance.m_ActiveCharacter.transform.position).normalized;
        // Skips the rotation when both characters share a position, since the normalized
        // difference is then zero.
        if (direction.magnitude > 0f)
        {
            m_TargetOrientation = Quaternion.LookRotation(direction, Vector3.up);
        }
    }

    void UpdateCanvas()
    {
        Vector3 camera = Camera.main.transform.position;
        // The canvas looks at the camera's ground point and then turns 180 degrees about y, so the
        // text faces the camera.
        camera.y = 0f;
        m_Canvas.transform.LookAt(camera, Vector3.up);
        m_Canvas.transform.Rotate(new Vector3(0f, 180f, 0f));
        if (m_State == CharacterState.Sane)
        {
            m_StateText.text = "Sane: " + m_CharacterSaneState.ToString();
        }
        else
        {
            m_StateText.text = m_State.ToString();
        }
    }

    public void SetRaggDollEnabled(bool value)
    {
        m_RagdollEnabled = value;

        foreach (Rigidbody rb in m_RigidBodies)
        {
            rb.isKinematic = !m_RagdollEnabled;
            // The animator runs only while the ragdoll is off.
            m_Animator.enabled = !m_RagdollEnabled;
        }
    }

    public PustuleLocation GetRandomPustuleLocation()
    {
        List<PustuleLocation> locations = new List<PustuleLocation>();
        foreach (PustuleLocation pustuleLocation in m_PustuleLocations)
        {
            if (pustuleLocation.transform.childCount == 0)
            {
                locations.Add(pustuleLocation);
            }
        }

        int randomIndex = Random.Range(0, locations.Count);

        // Returns null when every location already has a child or none exist.
        if (locations.Count > 0)
            return locations[randomIndex];
        else
            return null;
    }

    public void UseSkill()
    {
        switch (m_Skill)
        {
            case Skill.None:
                break;
            case Skill.Eternuer:
                SkillSneeze();
                break;
            case Skill.Vomir:
                break;
            case Skill.Pustule:
                SkillPustule();
                break;
            default:
                break;
        }
    }

    private void SkillSneeze()
    {
        AudioManager.PlayRandomSound(m_SneezeAudioSource, m_SneezeAudioClips, 0.8f, 1.2f);
        m_SneezeParticles.Play();
        m_Animator.SetTrigger("Vomi");
    }

    private void SkillPustule()
    {
        // GetComponentInChildren skips inactive objects, so each use pops the next visible pustule
        // until none remain.
        Pustule pustule = GetComponentInChildren<Pustule>();
        if (pustule != null)
        {
            SymptomPustule symptomPustule = GetComponentInChildren<SymptomPustule>();
            if (symptomPustule != null) symptomPustule.PlaySoundSquish();

            GameObject pusGO = GameObject.Instantiate(m_PusPrefab);
            ParticleSystem pusParticle = pusGO.GetComponent<ParticleSystem>();
            pusParticle.transform.position = pustule.transform.position;
            pusParticle.transform.rotation = Quaternion.LookRotation(-transform.forward, Vector3.up);
            pustule.gameObject.SetActive(false);
            pusParticle.Play();
        }
    }
}
