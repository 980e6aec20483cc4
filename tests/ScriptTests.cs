/*
 * Runs single scripts without loading any scene: each test builds its objects by hand with Make on
 * an engine the constructor has reset, advances frames, and checks what the script changed. The
 * assembly-wide attribute turns off parallel runs, because the engine, Time, Gizmos.drawn and the
 * game's singletons are static and shared by both test classes.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs that need no scene (J13 to J19), each through its script on a fresh engine.
public class ScriptTests
{
    public ScriptTests() { Engine.Reset(); }

    /// <summary>
    /// Makes a new named GameObject at the given position and returns the component of type T added
    /// to it.
    /// </summary>
    static T Make<T>(string name, Vector3 position) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    [Fact]
    public void MaterialFactoryCachesByShaderAndDisposesAll()
    {
        MaterialFactory factory = new MaterialFactory();
        // Get throws until a shader with that name exists; constructing the Shader is enough to
        // make it known. The bloom shader gives a material named "PostFX - Bloom".
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Bloom"));

        new Shader("Hidden/Post FX/Bloom");
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));

        // Dispose destroys every cached material (gone after the next frame) and empties the
        // cache, so the next Get builds a new one.
        factory.Dispose();
        Engine.Frame();
        Assert.True(bloom == null);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }

    [Fact]
    public void PlayRandomSoundPlaysOneClipWithinThePitchBounds()
    {
        AudioSource source = Make<AudioSource>("Source", Vector3.zero);
        AudioClip[] clips = { new AudioClip("a", 1f), new AudioClip("b", 1f) };
        // One clip is picked from the array, pitched between 0.8 and 1.2, and started on the
        // source.
        AudioManager.PlayRandomSound(source, clips, 0.8f, 1.2f);
        Assert.Contains(source.clip, clips);
        Assert.InRange(source.pitch, 0.8f, 1.2f);
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void GizmosAreDrawnOnlyWhileNotPlaying()
    {
        Make<CharacterPlacement>("BobPlacement", new Vector3(1f, 0f, 2f));
        Make<PustuleLocation>("PustuleLocation", new Vector3(0f, 1f, 0f));
        Engine.DrawGizmos();
        Assert.Equal(2, Gizmos.drawn.Count);
        // A placement at (1, 0, 2) draws a cyan unit cube raised half a unit, centred on (1, 0.5,
        // 2); a pustule location draws a green sphere of size 0.1 exactly at its position.
        Assert.Equal(("cube", new Vector3(1f, 0.5f, 2f), Vector3.one, new Color(0f, 1f, 1f)),
            (Gizmos.drawn[0].shape, Gizmos.drawn[0].center, Gizmos.drawn[0].size, Gizmos.drawn[0].color));
        Assert.Equal(("sphere", new Vector3(0f, 1f, 0f), 0.1f, Color.green),
            (Gizmos.drawn[1].shape, Gizmos.drawn[1].center, Gizmos.drawn[1].size.x, Gizmos.drawn[1].color));

        // Once a frame has run the engine is playing, and neither script draws anything.
        Engine.Frame();
        Gizmos.drawn.Clear();
        Engine.DrawGizmos();
        Assert.Empty(Gizmos.drawn);
    }

    [Fact]
    public void DestroyOnAwakeRemovesItsObject()
    {
        DestroyOnAwake component = Make<DestroyOnAwake>("Temp", Vector3.zero);
        GameObject go = component.gameObject;
        Engine.Frame();
        Assert.True(go == null);
    }

    [Fact]
    public void WheelSpinsPastTheDefaultCapAndClampsItsMotionAmount()
    {
        Rigidbody body = Make<Rigidbody>("Wheel", Vector3.zero);
        Renderer renderer = body.gameObject.AddComponent<Renderer>();
        Material shared = new Material(new Shader("Wheel"));
        renderer.sharedMaterial = shared;
        ExampleWheelController wheel = body.gameObject.AddComponent<ExampleWheelController>();
        wheel.acceleration = 600f;
        wheel.motionVectorRenderer = renderer;

        // With acceleration 600, three frames of Up push the spin past 7 rad/s in the negative x
        // direction. The motion amount is clamped at 0.25 and written to a material copy, not the
        // shared one.
        for (int i = 0; i < 3; i++) Engine.Frame(KeyCode.UpArrow);
        Assert.True(body.angularVelocity.x < -7f);
        Assert.Equal(0.25f, renderer.material.GetFloat(Shader.PropertyToID("_MotionAmount")));
        Assert.NotSame(shared, renderer.material);

        // Six frames of Down reverse the spin and reach the opposite clamp, −0.25.
        for (int i = 0; i < 6; i++) Engine.Frame(KeyCode.DownArrow);
        Assert.Equal(-0.25f, renderer.material.GetFloat(Shader.PropertyToID("_MotionAmount")));
    }

    [Fact]
    public void NavMeshPlayerMovesOneUnitASecondAlongTheAxes()
    {
        TestNavMeshPlayer player = Make<TestNavMeshPlayer>("Player", Vector3.zero);
        Engine.Frame(KeyCode.Space);
        // Right and W move the player along x and z at once; 60 frames make one second, so each
        // axis reaches 1 unit.
        for (int i = 0; i < 60; i++) Engine.Frame(KeyCode.RightArrow, KeyCode.W);
        Assert.Equal(1f, player.transform.position.x, 3);
        Assert.Equal(1f, player.transform.position.z, 3);
    }

    [Fact]
    public void ParticleHitsPushTheHitBodyAlongTheParticleVelocity()
    {
        ParticleSystem system = Make<ParticleSystem>("Particles", Vector3.zero);
        // The target at x = 3 lies inside the radius of 5; the first frame runs before Play, so
        // nothing is emitted yet.
        system.radius = 5f;
        system.startSpeed = 2f;
        system.gameObject.AddComponent<TestParticle>();
        Rigidbody body = Make<Rigidbody>("Target", new Vector3(3f, 0f, 0f));
        body.gameObject.AddComponent<Collider>();

        Engine.Frame();
        system.Play();
        Engine.Frame();
        // The hit body gains 20 × deltaTime along x and nothing along z, following the particle's
        // outward velocity.
        Assert.Equal(20f * Time.deltaTime, body.velocity.x, 4);
        Assert.Equal(0f, body.velocity.z);
    }
}
