// Stand-in for the Unity engine's camera, materials, console and attributes, not Unity
// itself: there is no renderer, so drawing calls print a line.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum HideFlags { DontSave = 52 }

public sealed class Camera : Component
{
    public Color backgroundColor;
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
}

public sealed class Renderer : Component
{
    public Material material;
}

public sealed class Shader : Object
{
    static readonly Dictionary<string, Shader> loaded = new();
    static readonly Dictionary<string, int> ids = new();

    // The host's part: makes a shader known to Find.
    public static Shader Load(string name) => loaded[name] = new Shader { name = name };
    public static Shader Find(string name) => loaded.TryGetValue(name, out var shader) ? shader : null;
    public static int PropertyToID(string name) => ids.TryGetValue(name, out var id) ? id : ids[name] = ids.Count;
}

public sealed class Material : Object
{
    readonly Dictionary<int, float> floats = new();
    /// <summary>
    /// The shader is ignored, unlike Unity, which keeps it as the material's shader; GetFloat
    /// therefore gives 0 for any property never set.
    /// </summary>
    public Material(Shader shader) { }
    public void SetFloat(int nameID, float value) => floats[nameID] = value;
    public float GetFloat(int nameID) => floats.TryGetValue(nameID, out var value) ? value : 0;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Gizmos
{
    public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"Gizmos.DrawWireSphere {center} {radius}");
    public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"Gizmos.DrawLine {from} {to}");
}

public sealed class TooltipAttribute : Attribute
{
    public TooltipAttribute(string tooltip) { }
}

public sealed class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public sealed class ExecuteInEditMode : Attribute { }
