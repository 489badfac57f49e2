using System;
using System.Collections.Generic;
using System.Linq;
using DPek.Raconteur;
using DPek.Raconteur.RenPy.Display;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the example does: the scenes built from the game's components,
/// frames at 60 a second with input held.</summary>
static class Play
{
    public const float Frame = 1f / 60f;

    /// <summary>A fresh run with the example's scenes: the named one is loaded and has run its
    /// first frame.</summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        Static.Vars.Clear();
        Static.DebugMode = false;
        Screen.width = 1920;
        Screen.height = 1080;
        Scenes.AddAll();
        Application.LoadLevel(scene);
        Engine.Step(Frame);
        Engine.Step(Frame);
    }

    /// <summary>Steps frames with the input that hold sets, then lets it go.</summary>
    public static void Frames(int count, Action hold = null, Action release = null)
    {
        if (hold != null) hold();
        for (int i = 0; i < count; i++) Engine.Step(Frame);
        if (release != null) release();
        Assert.Empty(Engine.Errors);
    }

    public static void Press(string button)
    {
        Frames(1, () => Input.SetButton(button, true), () => Input.SetButton(button, false));
        Frames(1);
    }

    /// <summary>Steps frames with the axis held at value, then lets it go.</summary>
    public static void Hold(string axis, float value, int frames)
    {
        Frames(frames, () => Input.SetAxis(axis, value), () => Input.SetAxis(axis, 0));
    }

    public static void Push(string axis, float value)
    {
        Hold(axis, value, 1);
        Frames(1);
    }

    /// <summary>An object added to the running scene with its fields set before its Awake, as a
    /// scene file would have it.</summary>
    public static GameObject Build(string name, Action<GameObject> setup)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        setup(go);
        go.SetActive(true);
        return go;
    }

    public static RenPyController Script(GameObject go, string title, string script)
    {
        RenPyController controller = go.AddComponent<RenPyController>();
        controller.m_script = new TextAsset(script) { name = title };
        return controller;
    }

    /// <summary>A box on the Interact layer with an outlined material, for the camera's Interact
    /// to look at.</summary>
    public static T Usable<T>(string name, Vector3 position, Action<T> setup = null) where T : Component
    {
        T usable = null;
        Build(name, go =>
        {
            go.layer = LayerMask.NameToLayer("Interact");
            go.transform.position = position;
            go.AddComponent<BoxCollider>();
            go.AddComponent<MeshRenderer>().sharedMaterial = Scenes.Material(name);
            usable = go.AddComponent<T>();
            if (setup != null) setup(usable);
        });
        return usable;
    }

    public static PlayerController Player { get { return UnityEngine.Object.FindObjectOfType<PlayerController>(); } }

    /// <summary>A trigger box in the running scene, for the player to walk into.</summary>
    public static GameObject Zone(string name, Vector3 position, Action<GameObject> setup)
    {
        return Build(name, go =>
        {
            go.transform.position = position;
            go.AddComponent<BoxCollider>().isTrigger = true;
            setup(go);
        });
    }

    /// <summary>A cube with a material of its own, as the puzzles' pieces and marks are.</summary>
    public static GameObject Cube(string name, Vector3 position, Transform parent = null)
    {
        var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.name = name;
        cube.transform.parent = parent;
        cube.transform.position = position;
        cube.GetComponent<Renderer>().sharedMaterial = Scenes.Material(name);
        return cube;
    }

    public static List<Engine.Drawing> Labels { get { return Engine.Drawn.Where(d => d.Text != null).ToList(); } }

    public static List<string> Texts { get { return Labels.Select(l => l.Text).ToList(); } }

    public static int Count(string objectName) { return UnityEngine.Object.FindObjectsOfType<GameObject>().Count(g => g.name == objectName); }
}
