/*
 * Plays the game through a frame-by-frame test engine and checks each job against what the scenes
 * leave in shared singletons such as Main, GaugeAndScore and CameraManager. Each test starts from
 * a reset engine with the scenes registered, usually calls StartGame, then feeds held keys with
 * Run and reads back characters, HUD and camera state. Lookups go by object name among the live
 * objects, so they see whatever the latest scene load created. Host is re-read after any
 * contamination or death, because control moves from character to character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using State = Character.CharacterState;

// The game's jobs (J1 to J12) and the rules they rest on, through the example's scenes, keys and frames.
public class GameTests
{
    public GameTests()
    {
        // Reset has to run before Register so the scenes are registered on the fresh engine; tests
        // never run in parallel, so static state from one test cannot leak into another once this
        // has run.
        Engine.Reset();
        Scenes.Register();
    }

    /// <summary>
    /// Keys stay held for every frame of the run, so Run(1, key) followed by Run(1) is a press then
    /// a release; tests put that empty frame between two presses of the same toggle key.
    /// </summary>
    static void Run(int frames, params KeyCode[] keys) { for (int i = 0; i < frames; i++) Engine.Frame(keys); }

    static void StartGame()
    {
        // Scene 1 is the game scene; the two frames let the placements spawn their characters
        // before any test reads Host.
        Engine.LoadScene(1);
        Run(2);
    }

    /// <summary>
    /// Read on each access because the host changes when it touches someone, so a cached value
    /// would point at the old, now contaminated character.
    /// </summary>
    static Character Host { get { return Main.instance.m_ActiveCharacter; } }
    /// <summary>
    /// Character names are their placement names minus "Placement" (BobPlacement gives Bob);
    /// Array.Find returns null when no live character has the name.
    /// </summary>
    static Character Get(string name) { return Array.Find(Object.FindObjectsOfType<Character>(), c => c.name == name); }
    /// <summary>
    /// Matches on the prefab's name, so callers pass names such as "SymptomPustule"; it returns
    /// null if no symptom info uses that prefab.
    /// </summary>
    static SymptomInfo Info(string name) { return Array.Find(Main.instance.m_SymptomInfos, i => i.m_Prefab.name == name); }
    static Button Active(string name) { return Array.Find(Object.FindObjectsOfType<Button>(), b => b.name == name); }

    static string[] Pictos()
    {
        // Sprite names come out in child order, one per picto image; the HUD test expects them in
        // the host's symptom order, e.g. { "Toux", "Hallucination" }.
        return GaugeAndScore.instance.m_PanelPictos.GetComponentsInChildren<Image>().Select(i => i.sprite.name).ToArray();
    }

    static void GameOver()
    {
        // Filling the lifetime kills the host on the next frame. In the death test the popup is
        // still hidden 31 frames later and shows by 91, so 100 frames are enough to reach its
        // buttons.
        Host.m_LifeTime = Host.m_LifeDuration;
        Run(100);
    }

    [Fact]
    public void MenuSelectsSoundsPlaysAndQuits()
    {
        Engine.LoadScene(0);
        Engine.Frame();
        MainMenu menu = Object.FindObjectsOfType<MainMenu>()[0];
        // On load the first button is selected; one Down press followed by a release frame moves
        // the selection to Quitter.
        Assert.Equal("Jouer", Button.selected.name);
        Assert.False(menu.m_Chargement.activeSelf);
        Run(1, KeyCode.DownArrow);
        Run(1);
        Assert.Equal("Quitter", Button.selected.name);
        Assert.True(menu.audioSource.isPlaying);

        // Clicking Quitter only sets the engine's quit flag, so the same menu can still be used
        // afterwards.
        Button.selected.onClick.Invoke();
        Assert.True(Application.quitRequested);
        // The first button shows the loading panel and hides every menu button at once; the switch
        // to scene 1 only happens on the following frame.
        menu.m_menuButtons[0].onClick.Invoke();
        Assert.True(menu.m_Chargement.activeSelf);
        Assert.DoesNotContain(menu.m_menuButtons, b => b.gameObject.activeSelf);
        Engine.Frame();
        Assert.Equal(1, Scenes.current);

        Engine.LoadScene(0);
        Engine.Frame();
        // With Jouer selected after a reload, Return alone starts the game within that one frame.
        Engine.Frame(KeyCode.Return);
        Assert.Equal(1, Scenes.current);
    }

    [Fact]
    public void GameStartMakesOneCustomisedCharacterPerPlacement()
    {
        StartGame();
        Character[] characters = Object.FindObjectsOfType<Character>();
        // Assert.Equal compares in order, so the characters must come out in the same order as
        // their placements.
        string[] placements = Object.FindObjectsOfType<CharacterPlacement>().Select(p => p.name.Replace("Placement", "")).ToArray();
        Assert.Equal(placements, characters.Select(c => c.name));
        Character bob = Get("Bob");
        Assert.Same(bob, Host);
        // Only the starting host is infected, with a single SymptomToux at generation 0.
        Symptom first = Assert.Single(bob.m_Symptoms);
        Assert.Equal(("SymptomToux", 0), (first.name, first.m_Generation));
        foreach (Character c in characters)
        {
            Assert.Same(Main.instance.m_CharactersRoot, c.transform.parent);
            Assert.Equal(c == bob ? State.Player : State.Sane, c.m_State);
            // Exactly one custom object per character stays active, and the skin uses one of that
            // character's own body materials.
            Assert.Single(c.m_CustomObjects, o => o.activeSelf);
            Assert.Contains(c.m_PeauRenderer.sharedMaterial, c.m_CustomBodyMaterials);
        }
    }

    [Fact]
    public void AxesMoveTheHostBuildTheBonusAndFolieInvertsThem()
    {
        StartGame();
        Character bob = Host;
        float z = bob.transform.position.z;
        // W and UpArrow both drive the vertical axis; 30 frames must carry the host more than 1.4
        // units along +z and build a positive acceleration bonus.
        Run(30, KeyCode.W);
        Assert.True(bob.transform.position.z > z + 1.4f);
        Assert.True(bob.m_PlayerAccelBonus > 0f);
        Assert.True(bob.m_WalkingAudioSource.isPlaying);
        // Ten idle frames bring the bonus back to exactly 0, not just close to it.
        Run(10);
        Assert.Equal(0f, bob.m_PlayerAccelBonus);

        // Once the host has SymptomFolie the same forward key moves it the other way, down z.
        bob.AddSymptom(Info("SymptomFolie"), 0);
        z = bob.transform.position.z;
        Run(30, KeyCode.UpArrow);
        Assert.True(bob.transform.position.z < z - 1.4f);
    }

    [Fact]
    public void SaneCharactersFleeOrWanderAndContaminatedOnesFollow()
    {
        StartGame();
        Character bob = Host, alice = Get("Alice"), david = Get("David");
        float gap = Vector3.Distance(alice.transform.position, bob.transform.position);
        Vector3 davidStart = david.transform.position;
        // Alice has to end farther from Bob than she started, while David only has to have moved
        // away from where he began.
        Run(60);
        Assert.True(Vector3.Distance(alice.transform.position, bob.transform.position) > gap + 0.5f);
        Assert.True(Vector3.Distance(davidStart, david.transform.position) > 0.5f);

        // A contaminated character closes in on the host; Bob stands still, so David must end
        // within 1 unit of him.
        bob.Contaminate(david);
        Run(240);
        Assert.True(Vector3.Distance(bob.transform.position, david.transform.position) < 1f);
    }

    static void TouchAlice()
    {
        Character alice = Get("Alice");
        // The loop stops as soon as Alice leaves Sane, so the test doesn't depend on the exact
        // distance; if she is never reached it gives up after 120 frames and the caller's asserts
        // fail.
        for (int i = 0; i < 120 && alice.m_State == State.Sane; i++) Engine.Frame(KeyCode.RightArrow);
    }

    [Fact]
    public void TouchingASaneCharacterMakesItTheNewHost()
    {
        StartGame();
        Character bob = Host, alice = Get("Alice");
        // With the trigger child gone, only the rigid-body contact can pass the infection on; the
        // next test removes the other path instead, so each path is shown to work alone.
        Object.Destroy(bob.GetComponentInChildren<TriggerContamination>());
        TouchAlice();
        Assert.Same(alice, Host);
        // Touching swaps roles: Alice becomes Player, Bob turns contaminated, and the kill counter
        // goes from 0 to 1.
        Assert.Equal((State.Player, State.Contanimated, 1), (alice.m_State, bob.m_State, Main.instance.m_TotalKills));
        Assert.Equal(19.5f, alice.m_LifeDuration, 3);
        Assert.True(bob.m_PlayerAccelBonus > 0f);
        // The bonus carries over to the new host: Alice's value must be at least Bob's and at most
        // 0.01 higher.
        Assert.InRange(alice.m_PlayerAccelBonus, bob.m_PlayerAccelBonus, bob.m_PlayerAccelBonus + 0.01f);
        Assert.True(alice.m_ZombieAudioSource.isPlaying);
        Assert.True(bob.m_Animator.GetBool("Zombie"));
        Symptom toux = Assert.Single(alice.m_Symptoms);
        // Toux passes on one generation older, going from 0 to 1.
        Assert.Equal(("SymptomToux", 1), (toux.name, toux.m_Generation));
        Vector3 at = alice.transform.position;
        Run(60);
        // Once the key is released the new host stays exactly in place, so the carried bonus does
        // not move it by itself.
        Assert.Equal(at, alice.transform.position);
    }

    [Fact]
    public void TheTriggerContaminationChildContaminatesToo()
    {
        StartGame();
        Object.Destroy(Host.GetComponentInChildren<CharacterRigidBody>());
        TouchAlice();
        Assert.Same(Get("Alice"), Host);
    }

    [Fact]
    public void SymptomsPassOnOneGenerationOlderAndMutateOnlyPastTheThreshold()
    {
        StartGame();
        Character bob = Host, alice = Get("Alice"), chloe = Get("Chloe"), david = Get("David");
        bob.AddSymptom(Info("SymptomFolie"), 0);
        // isInsane is static, so it reads true as soon as the host has Folie and goes false once
        // Bob has contaminated Alice.
        Assert.True(SymptomFolie.isInsane);
        // Index 0 is the starting Toux and index 1 the Folie just added; a transmit chance of 0
        // keeps Folie from passing on.
        bob.m_Symptoms[0].m_Generation = 5;
        bob.m_Symptoms[1].m_TransmitChance = 0f;
        bob.Contaminate(alice);
        Assert.False(SymptomFolie.isInsane);
        // At generation 5 the Toux reaches Alice at 6, and she also gets a new symptom at
        // generation 0 that is neither Toux nor Folie.
        Assert.Equal(("SymptomToux", 6), (alice.m_Symptoms[0].name, alice.m_Symptoms[0].m_Generation));
        Symptom mutation = alice.m_Symptoms[1];
        Assert.DoesNotContain(mutation.name, new[] { "SymptomToux", "SymptomFolie" });
        Assert.Equal(0, mutation.m_Generation);

        // With Toux back at 0, both of Alice's symptoms reach Chloe at generation 1 and no
        // mutation is added, so generations 0 and 6 fall on either side of the threshold.
        alice.m_Symptoms[0].m_Generation = 0;
        alice.Contaminate(chloe);
        Assert.Equal(new[] { 1, 1 }, chloe.m_Symptoms.Select(s => s.m_Generation));

        foreach (Symptom s in chloe.m_Symptoms) s.m_TransmitChance = 0f;
        // Even with nothing passed on, David still gets exactly one symptom, and it is not one
        // that Chloe carries.
        chloe.Contaminate(david);
        Symptom only = Assert.Single(david.m_Symptoms);
        Assert.DoesNotContain(only.name, chloe.m_Symptoms.Select(s => s.name));
    }

    [Fact]
    public void HostDeathShowsThePopupAndOnlyThenSpaceReloads()
    {
        StartGame();
        Main main = Main.instance;
        Host.AddSymptom(Info("SymptomCouleur"), 0);
        // While the host is alive, Space followed by two frames leaves the same Main in place, so
        // nothing reloads.
        Run(1, KeyCode.Space);
        Run(2);
        Assert.Same(main, Main.instance);

        Character host = Host;
        host.m_LifeTime = host.m_LifeDuration;
        // Death happens on the very frame the lifetime runs out: animator off, head hidden and an
        // explode clip loaded; 30 frames later the fall clip plays.
        Engine.Frame();
        Assert.Equal(State.Dead, host.m_State);
        Assert.False(host.m_Animator.enabled);
        Assert.False(host.m_Tete.activeSelf);
        Assert.Contains(host.m_DieAudioSource.clip, host.m_ExplodeAudioClips);
        Run(30);
        Assert.Contains(host.m_DieAudioSource.clip, host.m_FallAudioClips);
        GameObject popup = GaugeAndScore.instance.m_PopupGameOver;
        Assert.False(popup.activeSelf);
        Run(60);
        Assert.True(popup.activeSelf);
        Run(45);
        // After 45 more frames the popup has fully faded in and scaled up to one.
        Assert.Equal((1f, Vector3.one), (popup.GetComponent<CanvasGroup>().alpha, popup.transform.localScale));
        Assert.Equal(Main.instance.m_TotalKills + " CONTAMINATIONS", GaugeAndScore.instance.m_PopuPGameOverScore.text);

        // Now Space reloads within a single frame, and the game scene comes back with a new Main.
        Run(1, KeyCode.Space);
        Assert.NotSame(main, Main.instance);
        main = Main.instance;
        // The two frames let the reloaded scene spawn a host before GameOver reads it.
        Run(2);
        GameOver();
        Active("Rejouer").onClick.Invoke();
        Engine.Frame();
        Assert.NotSame(main, Main.instance);
        Run(2);
        GameOver();
        Active("Menu").onClick.Invoke();
        Engine.Frame();
        Assert.Equal(0, Scenes.current);
    }

    [Fact]
    public void TheCarKillsWhatItTouchesAndDrivesItsCourse()
    {
        StartGame();
        Transform car = Object.FindObjectsOfType<Voiture>()[0].transform;
        float start = car.position.x, farthest = start;
        Character alice = Get("Alice");
        // Anything placed on the car dies within one frame; Alice dies while Bob keeps control,
        // then the host dies too.
        alice.transform.position = car.position;
        Engine.Frame();
        Assert.Equal((State.Dead, State.Player), (alice.m_State, Host.m_State));
        Host.transform.position = car.position;
        Engine.Frame();
        Assert.Equal(State.Dead, Host.m_State);

        // farthest is updated after each frame; the car goes about 40 units along +x and returns
        // to within 2 units of its start within 310 frames.
        for (int i = 0; i < 310; i++, farthest = Math.Max(farthest, car.position.x)) Engine.Frame();
        Assert.InRange(farthest - start, 39.5f, 40.2f);
        Assert.True(car.position.x < start + 2f);
    }

    [Fact]
    public void HudShowsScoreGaugeAndOnePictoPerKnownSymptom()
    {
        StartGame();
        GaugeAndScore hud = GaugeAndScore.instance;
        Main.instance.m_TotalKills = 3;
        // Both score texts follow the kill counter within 30 frames, and the gauge fills with what
        // remains of the life, 1 − LifePercent.
        Run(30);
        Assert.Equal(("3", "3 CONTAMINATIONS"), (hud.m_Score.text, hud.m_PopuPGameOverScore.text));
        Assert.Equal(1f - Host.LifePercent, hud.m_Content.fillAmount, 2);
        // Each picto's sprite name is the symptom's name without its "Symptom" prefix.
        Assert.Equal(new[] { "Toux" }, Pictos());
        Host.AddSymptom(Info("SymptomHallucination"), 0);
        Engine.Frame();
        Assert.Equal(new[] { "Toux", "Hallucination" }, Pictos());

        // After renaming the symptom to one with no picto and refreshing, that symptom is skipped
        // and only Toux is left.
        Host.m_Symptoms[1].name = "SymptomInconnu";
        hud.RefreshSymptomPictos();
        Engine.Frame();
        Assert.Equal(new[] { "Toux" }, Pictos());
    }

    [Fact]
    public void CameraRigFollowsTheHostAndPTogglesPostProcessing()
    {
        StartGame();
        CameraManager rig = CameraManager.instance;
        // The rig follows the host, so after 40 frames of W it sits within 0.5 units of Bob, past
        // z = 1.
        Run(40, KeyCode.W);
        Assert.True(rig.transform.position.z > 1f);
        Assert.True(Vector3.Distance(rig.transform.position, Host.transform.position) < 0.5f);
        Run(1, KeyCode.P);
        Assert.False(rig.m_PostProcessing.enabled);
        // P toggles, so it needs a release frame before the second press turns post-processing
        // back on.
        Run(1);
        Run(1, KeyCode.P);
        Assert.True(rig.m_PostProcessing.enabled);
    }

    [Fact]
    public void CameraComesDownAtStartAndGoesBackUpAtGameOver()
    {
        StartGame();
        Transform camera = CameraManager.instance.m_Camera.transform;
        // The play offset is the camera's local position while a game runs; menu is the rig's
        // start point, which sits higher up.
        Vector3 play = new Vector3(0f, 8f, -8f), menu = CameraManager.instance.m_CameraStart.transform.localPosition;
        Assert.True(camera.localPosition.y > play.y);
        Run(120);
        // The camera starts above the play height and settles at (0, 8, −8) within 120 frames.
        Assert.True(Vector3.Distance(play, camera.localPosition) < 1e-4f);
        Host.m_LifeTime = Host.m_LifeDuration;
        Run(60);
        // 60 frames after the host dies, the camera is partway up; by 121 frames it has reached
        // the start point.
        Assert.InRange(camera.localPosition.y, play.y + 1f, menu.y - 1f);
        Run(61);
        Assert.True(Vector3.Distance(menu, camera.localPosition) < 1e-4f);
    }

    [Fact]
    public void SymptomsActOnTheirHost()
    {
        StartGame();
        Character bob = Host;
        Material shared = bob.m_PeauRenderer.sharedMaterial;
        Color start = shared.color;
        bob.AddSymptom(Info("SymptomCouleur"), 0);
        bob.AddSymptom(Info("SymptomPustule"), 0);
        // Within 60 frames a pustule has appeared under a pustule location, and it is still
        // growing between frames 60 and 75.
        Run(60);
        Pustule pustule = bob.GetComponentInChildren<Pustule>();
        Assert.NotNull(pustule.transform.parent.GetComponent<PustuleLocation>());
        float growing = pustule.transform.localScale.x;
        Run(15);
        Assert.True(pustule.transform.localScale.x > growing);

        Run(75);
        // The colour change goes through renderer.material, a separate copy, so the shared skin
        // material keeps its starting colour.
        Assert.NotSame(shared, bob.m_PeauRenderer.material);
        Assert.Equal(start, shared.color);
        Assert.NotEqual(start, bob.m_PeauRenderer.material.color);
        // The head scale follows life: at a LifePercent of 0.4 the expected x scale is 1 + 0.5 ×
        // 0.4 = 1.2.
        Assert.Equal(1f + 0.5f * bob.LifePercent, bob.m_HeadBone.localScale.x, 4);
        Assert.True(bob.m_Animator.GetBool("Caugh"));
        Assert.NotNull(bob.GetComponentInChildren<SymptomToux>().m_AudioSource.clip);
        Run(1, KeyCode.Space);
        Assert.True(bob.GetComponentInChildren<SymptomPustule>().m_PustuleParticle.IsAlive());
    }

    [Fact]
    public void PustulesTakeOnlyFreeLocations()
    {
        StartGame();
        Character alice = Get("Alice");
        alice.AddSymptom(Info("SymptomPustule"), 0);
        SymptomPustule symptom = alice.GetComponentInChildren<SymptomPustule>();
        // Each AddPustule takes a free location, leaving each location with exactly one child;
        // GetRandomPustuleLocation then returns null rather than reusing one.
        for (int i = 0; i < 4; i++) symptom.AddPustule();
        Assert.All(alice.m_PustuleLocations, l => Assert.Equal(1, l.transform.childCount));
        Assert.Null(alice.GetRandomPustuleLocation());
        Run(1);
        // The extra frame shows that no pustule was left without a parent once the locations were
        // full.
        Assert.DoesNotContain(Object.FindObjectsOfType<Pustule>(), p => p.transform.parent == null);
    }

    [Fact]
    public void SpaceSneezesOrSpendsAPustule()
    {
        StartGame();
        Character bob = Host, chloe = Get("Chloe"), david = Get("David");
        // Chloe stands 2 units in front of Bob along +z; the sneeze reaches her on the next frame
        // but leaves David untouched.
        chloe.transform.position = bob.transform.position + new Vector3(0f, 0f, 2f);
        Run(1, KeyCode.Space);
        Assert.True(bob.m_SneezeAudioSource.isPlaying && bob.m_SneezeParticles.IsAlive() && bob.m_Animator.GetBool("Vomi"));
        Run(1);
        Assert.NotEqual(State.Sane, chloe.m_State);
        Assert.Equal(State.Sane, david.m_State);
        Run(60);
        Assert.True(ParticleDecalsPool.instance.m_SplatterParticle.particleCount > 0);

        // Host is read again here, since the sneeze may have moved control to Chloe.
        Character host = Host, emma = Get("Emma");
        host.AddSymptom(Info("SymptomPustule"), 0);
        // The 40 frames let pustules grow; with one present, Space spends one pustule and throws a
        // Pus particle instead of sneezing.
        Run(40);
        int pustules = host.GetComponentsInChildren<Pustule>().Length;
        emma.transform.position = host.transform.position + new Vector3(1.3f, 0f, 0f);
        Run(1, KeyCode.Space);
        Assert.True(host.GetComponentInChildren<SymptomPustule>().m_AudioSource.isPlaying);
        Assert.Equal(pustules - 1, host.GetComponentsInChildren<Pustule>().Length);
        DeadlyParticle pus = Object.FindObjectsOfType<DeadlyParticle>().Single(p => p.name == "Pus(Clone)");
        Run(1);
        // The pus reaches Emma, 1.3 units to the side, on the next frame and she becomes the host;
        // 60 frames later the pus object has been destroyed.
        Assert.Same(emma, Host);
        Run(60);
        Assert.True(pus == null);

        // David is not the host, so UseSkill does not start his sneeze particles.
        david.UseSkill();
        Assert.False(david.m_SneezeParticles.IsAlive());
    }

    [Fact]
    public void EditorShowsDebugCanvasesAndCheatKeys()
    {
        // The editor flag has to be set before the scene loads, because the debug canvas and cheat
        // keys depend on it at start.
        Application.isEditor = true;
        StartGame();
        Character alice = Get("Alice");
        Assert.True(alice.m_Canvas.gameObject.activeSelf);
        Assert.Equal("Sane: RunFrom", alice.m_StateText.text);
        Run(1, KeyCode.Keypad6);
        Assert.Equal(1, Main.instance.m_TotalKills);
        Run(1, KeyCode.Keypad5);
        Run(1);
        // Two separate Keypad5 presses bring the counter from 1 back to 0.
        Run(1, KeyCode.Keypad5);
        Assert.Equal(0, Main.instance.m_TotalKills);
        // A character pushed below the ground is put back at a height of 0.1 on the next frame.
        alice.transform.position = new Vector3(alice.transform.position.x, -2f, alice.transform.position.z);
        Engine.Frame();
        Assert.Equal(0.1f, alice.transform.position.y);

        // With the flag cleared, the reloaded scene hides the canvases, and Keypad6 no longer adds
        // a kill.
        Application.isEditor = false;
        StartGame();
        Assert.False(Get("Alice").m_Canvas.gameObject.activeSelf);
        Run(1, KeyCode.Keypad6);
        Assert.Equal(0, Main.instance.m_TotalKills);
    }
}
