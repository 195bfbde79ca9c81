// Stand-in for the Unity engine's input and time, not Unity itself: the host sets the keys held each
// frame; the axes follow Unity's default input settings.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode { A, D, S, W, Space, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, JoystickButton0, JoystickButton1, JoystickButton5 }

public static class Input
{
    static HashSet<KeyCode> held = new(), before = new();

    // The host's part: the keys held during the coming frame.
    public static void Hold(params KeyCode[] keys)
    {
        before = held;
        held = new HashSet<KeyCode>(keys);
    }

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);

    // Unity's key names: "space", "mouse 1", "joystick button 5".
    public static bool GetKey(string name) => GetKey(Code(name));
    public static bool GetKeyDown(string name) => GetKeyDown(Code(name));
    public static bool GetKeyUp(string name) => GetKeyUp(Code(name));
    static KeyCode Code(string name) => Enum.Parse<KeyCode>(name.Replace(" ", ""), true);

    public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
        ? Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow)
        : Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);

    static float Axis(KeyCode plus, KeyCode plusArrow, KeyCode minus, KeyCode minusArrow) =>
        (GetKey(plus) || GetKey(plusArrow) ? 1 : 0) - (GetKey(minus) || GetKey(minusArrow) ? 1 : 0);
}

public static class Time
{
    public static float timeScale = 1;
    public static float fixedDeltaTime = 0.02f;
    internal static float frameSeconds;
    public static float deltaTime => frameSeconds * timeScale;
}
