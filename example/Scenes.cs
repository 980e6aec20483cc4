/*
 * Builds both scenes in code and wires the inspector references the game scripts read. Register
 * hands the two builders to the engine, which runs one when that scene loads. Menu makes a tagged
 * camera, a canvas with the Jouer and Quitter buttons bound to MainMenu, a Chargement text and a
 * click sound. Game makes the ground, the camera rig, the HUD with its gauge, score, pictos and
 * game-over popup, the splatter pool, the car, six placements and Main, which gets the character
 * prefab and the symptom list. The helpers make scene objects, prefab templates, curves, clip
 * pairs, sphere colliders, particle systems and UI elements; current records which builder ran
 * last.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's scenes, built in code: the objects, prefabs and inspector values the scripts read.
    /// Art and sound are blank named placeholders.
    /// </summary>
    public static class Scenes
    {
        /// <summary>0 for the menu, 1 for the game: the scene built last.</summary>
        public static int current = -1;

        /// <summary>
        /// Only stores the builders; nothing is built until the engine loads index 0 or 1.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene(0, Menu);
            Engine.RegisterScene(1, Game);
        }

        /// <summary>
        /// With no parent the local position is the world position, so Obj("Ground", null, 0,
        /// -1000, 0) sits at y = -1000.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// The prefab flag makes the engine's Find skip the object and Wake return early for it, so
        /// its behaviours get no Awake, Start or Update while it serves as a template.
        /// </summary>
        static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        // Keys as pairs of time and value.
        static AnimationCurve Curve(params float[] keys)
        {
            // Keys come in (time, value) pairs: Curve(0, 5, 20, 8) gives keys (0, 5) and (20, 8);
            // an odd count drops the last value.
            Keyframe[] frames = new Keyframe[keys.Length / 2];
            for (int i = 0; i < frames.Length; i++) frames[i] = new Keyframe(keys[2 * i], keys[2 * i + 1]);
            return new AnimationCurve(frames);
        }

        static AudioClip[] Clips(string name, float length = 0.5f)
        {
            // Always two clips, named with suffixes 1 and 2: Clips("Mort") gives Mort1 and Mort2,
            // each 0.5 s unless a length is given.
            return new[] { new AudioClip(name + "1", length), new AudioClip(name + "2", length) };
        }

        static Collider Sphere(GameObject go, float radius, bool trigger = false)
        {
            // Colliders here are spheres of the given radius, and a trigger pair is reported only
            // when one of the two is a trigger.
            Collider collider = go.AddComponent<Collider>();
            collider.radius = radius;
            collider.isTrigger = trigger;
            return collider;
        }

        static ParticleSystem Particles(GameObject go, float radius)
        {
            // The radius is how far the stub's particles reach when hits are computed.
            ParticleSystem particles = go.AddComponent<ParticleSystem>();
            particles.radius = radius;
            return particles;
        }

        static T UI<T>(string name, Transform parent) where T : Component
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<RectTransform>();
            // The RectTransform was just added, so UI<RectTransform> returns it and adds no second
            // one; any other T is added after it.
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        static Button Button(string name, Transform parent, System.Action onClick)
        {
            Button button = UI<Button>(name, parent);
            // The listener is bound at build time; Program's click command finds the button by
            // this object name and invokes it.
            button.onClick.AddListener(onClick);
            return button;
        }

        static void Menu()
        {
            // Set before building, so Status already sees the menu when LoadScene returns.
            current = 0;
            // The MainCamera tag is what Camera.main looks for.
            Obj("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
            Transform canvas = UI<RectTransform>("Canvas", null);
            MainMenu menu = Obj("MainMenu").AddComponent<MainMenu>();
            // The menu's Play and ExitGame are bound to the buttons before the menu wakes.
            menu.m_menuButtons = new[] { Button("Jouer", canvas, menu.Play), Button("Quitter", canvas, menu.ExitGame) };
            // A Text object whose active state Status reports as shown or hidden.
            menu.m_Chargement = UI<Text>("Chargement", canvas).gameObject;
            menu.audioSource = menu.gameObject.AddComponent<AudioSource>();
            menu.audioSource.clip = new AudioClip("MenuClic", 0.2f);
        }

        static void Game()
        {
            current = 1;
            // A sphere of radius 1000 centred at y = -1000 has its top at y = 0, the walkable
            // plane of the navigation stub.
            GameObject ground = Obj("Ground", null, 0f, -1000f, 0f);
            ground.layer = 11;
            Sphere(ground, 1000f);

            CameraManager rig = Obj("CameraRig").AddComponent<CameraManager>();
            // From local (0, 8, -8), a 45° downward pitch points the view at the rig's origin,
            // since the drop of 8 equals the distance of 8 behind it.
            rig.m_Camera = Obj("Main Camera", rig.transform, 0f, 8f, -8f).AddComponent<Camera>();
            rig.m_Camera.gameObject.tag = "MainCamera";
            rig.m_Camera.transform.localRotation = Quaternion.Euler(45f, 0f, 0f);
            rig.m_PostProcessing = rig.m_Camera.gameObject.AddComponent<PostProcessingBehaviour>();
            // A second, higher and steeper camera; m_CamAnimCurve below is a straight ramp from 0
            // at time 0 to 1 at time 1.
            rig.m_CameraStart = Obj("StartCamera", rig.transform, 0f, 30f, -12f).AddComponent<Camera>();
            rig.m_CameraStart.transform.localRotation = Quaternion.Euler(70f, 0f, 0f);
            rig.m_CamAnimCurve = Curve(0f, 0f, 1f, 1f);

            GameObject hud = UI<RectTransform>("HUD", null).gameObject;
            GaugeAndScore gauge = hud.AddComponent<GaugeAndScore>();
            // The gauge is a RectTransform, and its Image child holds the fill amount that Status
            // prints.
            gauge.gauge = UI<RectTransform>("Gauge", hud.transform);
            gauge.m_Content = UI<Image>("Content", gauge.gauge);
            gauge.m_Score = UI<Text>("Score", hud.transform);
            gauge.m_PanelPictos = UI<RectTransform>("Pictos", hud.transform);
            // Six sprites in this order; Status lists the names of the sprites shown in the picto
            // panel.
            gauge.m_SymptomesSprites = new[] { new Sprite("Couleur"), new Sprite("Toux"), new Sprite("Folie"),
                new Sprite("Hallucination"), new Sprite("Pustule"), new Sprite("Vomi") };
            // The picto template carries a RectTransform and an Image.
            gauge.m_PictoPrefab = Prefab("Picto");
            gauge.m_PictoPrefab.AddComponent<RectTransform>();
            gauge.m_PictoPrefab.AddComponent<Image>();
            // The popup gets a CanvasGroup next to it, and the game-over score text plus the
            // Rejouer and Menu buttons are its children.
            PopupGameOber popup = UI<PopupGameOber>("PopupGameOver", hud.transform);
            popup.gameObject.AddComponent<CanvasGroup>();
            gauge.m_PopupGameOver = popup.gameObject;
            gauge.m_PopuPGameOverScore = UI<Text>("GameOverScore", popup.transform);
            Button("Rejouer", popup.transform, popup.RestartGame);
            Button("Menu", popup.transform, popup.RetourMenu);
            // The scale curve rises from 0.5 to 1 and the alpha curve from 0 to 1, both over time
            // 0 to 1.
            gauge.scaleCurve = Curve(0f, 0.5f, 1f, 1f);
            gauge.alphaCurve = Curve(0f, 0f, 1f, 1f);

            ParticleDecalsPool pool = Obj("ParticleDecalsPool").AddComponent<ParticleDecalsPool>();
            // A reach of 0 means the stub hits only colliders whose sphere contains the splatter's
            // centre, since any collider farther than its own radius is skipped.
            pool.m_SplatterParticle = Particles(Obj("Splatter", pool.transform), 0f);

            // The car starts at (-20, 0, -12) with a 1.5 sphere collider; its move is (8, 0, 0)
            // with a limit of 40.
            GameObject car = Obj("Voiture", null, -20f, 0f, -12f);
            car.layer = 12;
            Sphere(car, 1.5f);
            Voiture voiture = car.AddComponent<Voiture>();
            voiture.m_Translate = new Vector3(8f, 0f, 0f);
            voiture.m_MaxMeters = 40f;

            Transform placements = Obj("Placements").transform;
            string[] names = { "Bob", "Alice", "Chloe", "David", "Emma", "Felix" };
            // Pairs of x and z: Bob (0, 0), Alice (2, 0), Chloe (3, 6), David (-6, 4), Emma (8,
            // -6), Felix (-9, -7).
            float[] spots = { 0f, 0f, 2f, 0f, 3f, 6f, -6f, 4f, 8f, -6f, -9f, -7f };
            CharacterPlacement start = null;
            for (int i = 0; i < names.Length; i++)
            {
                CharacterPlacement placement = Obj(names[i] + "Placement", placements, spots[2 * i], 0f, spots[2 * i + 1]).AddComponent<CharacterPlacement>();
                // The starting placement is the first one made, Bob's at the origin.
                if (start == null) start = placement;
            }

            Main main = Obj("Main").AddComponent<Main>();
            main.m_CanvasUI = hud;
            main.m_CharactersRoot = Obj("Characters").transform;
            main.m_StartingCharacterPlacement = start;
            main.m_CharacterPrefab = CharacterPrefab();
            main.m_SymptomInfos = SymptomInfos();
            main.m_StartingSymptomInfoId = 1;
        }

        static GameObject CharacterPrefab()
        {
            // Only the root is flagged as a prefab; the children below are made with Obj and hang
            // under it.
            GameObject root = Prefab("Character");
            Character c = root.AddComponent<Character>();
            root.AddComponent<NavMeshAgent>();
            root.AddComponent<Rigidbody>();
            root.AddComponent<CharacterVisual>();
            c.m_Animator = root.AddComponent<Animator>();
            // Curve values: speed from 5 at 0 to 8 at 20, life duration from 20 down to 10,
            // run-from-player from 2 to 4.
            c.m_PlayerSpeed_Curve = Curve(0f, 5f, 20f, 8f);
            c.m_PlayerAccelRate = 0.5f;
            c.m_LifeDuration_Curve = Curve(0f, 20f, 20f, 10f);
            c.m_RunFromPlayer_Curve = Curve(0f, 2f, 20f, 4f);
            c.m_PlayerOrientationDelay = 10f;
            c.m_WalkingOrientationDelay = 2f;
            c.m_RunningOrientationDelay = 10f;

            GameObject body = Obj("Body", root.transform, 0f, 1f, 0f);
            // The body holds a solid 0.5 sphere and a 0.6 trigger; the engine never pairs two
            // colliders on the same object, so the two don't report each other.
            body.layer = 10;
            Sphere(body, 0.5f);
            Sphere(body, 0.6f, true);
            // Points the body's script back to its character.
            body.AddComponent<CharacterRigidBody>().m_Character = c;
            GameObject trigger = Obj("Trigger", root.transform, 0f, 1f, 0f);
            Sphere(trigger, 0.6f, true);
            trigger.AddComponent<TriggerContamination>();

            c.m_SymptomRoot = Obj("Symptoms", root.transform).transform;
            c.m_Canvas = Obj("Canvas", root.transform, 0f, 2.2f, 0f).transform;
            c.m_StateText = Obj("StateText", c.m_Canvas).AddComponent<Text>();
            SkinnedMeshRenderer peau = Obj("Peau", root.transform).AddComponent<SkinnedMeshRenderer>();
            // Making the shader named "Peau" also registers it, so Shader.Find("Peau") returns it
            // afterwards.
            peau.sharedMaterial = new Material(new Shader("Peau")) { name = "Peau" };
            c.m_PeauRenderer = peau;
            c.m_CustomBodyMaterials = new Material[3];
            // Three copies of the skin material; the copy constructor takes the source's name,
            // which the initializer then replaces with Corps1, Corps2 and Corps3.
            for (int i = 0; i < 3; i++) c.m_CustomBodyMaterials[i] = new Material(peau.sharedMaterial) { name = "Corps" + (i + 1) };

            c.m_HeadBone = Obj("HeadBone", root.transform, 0f, 1.6f, 0f).transform;
            c.m_Tete = Obj("Tete", c.m_HeadBone);
            // Three pustule spots on the head, at x 0, 0.1 and 0.2.
            for (int i = 0; i < 3; i++) Obj("PustuleLocation" + (i + 1), c.m_Tete.transform, 0.1f * i, 0.1f, 0.1f).AddComponent<PustuleLocation>();
            c.m_Cheveux = Obj("Cheveux", c.m_HeadBone);
            c.m_YeuxMorts = Obj("YeuxMorts", c.m_HeadBone);
            // Cap and glasses are the Rigidbody components on their own objects.
            c.m_Casquette = Obj("Casquette", c.m_HeadBone, 0f, 0.3f, 0f).AddComponent<Rigidbody>();
            c.m_Lunettes = Obj("Lunettes", c.m_HeadBone, 0f, 0f, 0.2f).AddComponent<Rigidbody>();
            c.m_CustomObjects = new[] { Obj("Chapeau", c.m_HeadBone), Obj("Echarpe", root.transform), Obj("Sac", root.transform) };

            DeadlyParticle sneeze = Obj("Sneeze", root.transform, 0f, 1.5f, 0.3f).AddComponent<DeadlyParticle>();
            // The sneeze object stays after its particles finish, and its particles reach 4.
            sneeze.m_DestroyOnFinish = false;
            c.m_SneezeParticles = Particles(sneeze.gameObject, 4f);
            c.m_GerbeSang = Particles(Obj("GerbeSang", c.m_HeadBone), 1f);

            // The pus template has particles reaching 1.5 and a DeadlyParticle that keeps its
            // default settings.
            GameObject pus = Prefab("Pus");
            Particles(pus, 1.5f);
            pus.AddComponent<DeadlyParticle>();
            c.m_PusPrefab = pus;

            c.m_WalkingAudioSource = root.AddComponent<AudioSource>();
            c.m_WalkingAudioSource.clip = new AudioClip("Pas", 0.4f);
            c.m_DieAudioSource = root.AddComponent<AudioSource>();
            c.m_SneezeAudioSource = root.AddComponent<AudioSource>();
            c.m_ZombieAudioSource = root.AddComponent<AudioSource>();
            c.m_DieAudioClips = Clips("Mort");
            c.m_FallAudioClips = Clips("Chute");
            c.m_ExplodeAudioClips = Clips("Explosion");
            c.m_SneezeAudioClips = Clips("Eternuement");
            c.m_ZombieAudioClips = Clips("Zombie");
            return root;
        }

        static SymptomInfo Info(Symptom symptom, Character.Skill skill = Character.Skill.None)
        {
            // Holds the symptom's prefab object and the skill it grants, None unless given.
            return new SymptomInfo { m_Prefab = symptom.gameObject, m_Skill = skill };
        }

        static T Symptom<T>() where T : Symptom
        {
            // The prefab takes the type's name, for example SymptomToux.
            return Prefab(typeof(T).Name).AddComponent<T>();
        }

        static SymptomInfo[] SymptomInfos()
        {
            SymptomCouleur couleur = Symptom<SymptomCouleur>();
            // Three colours to choose from; the head scale curve goes from 1 to 1.5 and the other
            // curve from 0 to 0.2.
            couleur.m_Colors = new[] { new Color(0.3f, 0.8f, 0.2f), new Color(0.6f, 0.2f, 0.7f), new Color(0.9f, 0.9f, 0.1f) };
            couleur.m_HeadScaleCurve = Curve(0f, 1f, 1f, 1.5f);
            couleur.m_BizareCurve = Curve(0f, 0f, 1f, 0.2f);

            SymptomToux toux = Symptom<SymptomToux>();
            toux.m_AudioSource = toux.gameObject.AddComponent<AudioSource>();
            toux.m_TouxAudioClips = Clips("Toux");

            SymptomPustule pustule = Symptom<SymptomPustule>();
            pustule.m_SpawningCurve = Curve(0f, 0f, 1f, 1f);
            // The wobble keys are (1, 1), (1.25, 1.2), (1.5, 0.9) and (2, 1).
            pustule.m_WobblingCurve = Curve(1f, 1f, 1.25f, 1.2f, 1.5f, 0.9f, 2f, 1f);
            pustule.m_PustuleParticle = Particles(Obj("PusParticle", pustule.transform), 1f);
            pustule.m_PustulePrefab = Prefab("Pustule");
            pustule.m_PustulePrefab.AddComponent<Pustule>();
            // The next pustule comes after 1 to 2 seconds.
            pustule.m_NextPustuleMinTime = 1f;
            pustule.m_NextPustuleMaxTime = 2f;
            pustule.m_AudioSource = pustule.gameObject.AddComponent<AudioSource>();
            pustule.m_SquishAudioClips = Clips("Squish");

            // Five entries in this order: Couleur, Toux with the Eternuer skill, Folie,
            // Hallucination, and Pustule with the Pustule skill.
            return new[] { Info(couleur), Info(toux, Character.Skill.Eternuer), Info(Symptom<SymptomFolie>()),
                Info(Symptom<SymptomHallucination>()), Info(pustule, Character.Skill.Pustule) };
        }
    }
}
