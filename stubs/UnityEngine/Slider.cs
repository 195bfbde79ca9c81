// Stand-in for the Unity engine's UI slider, not Unity itself.
namespace UnityEngine.UI;

// The value is kept within minValue and maxValue.
public sealed class Slider : Component
{
    public float minValue, maxValue = 1;
    float current;

    public float value
    {
        get => current;
        set => current = Mathf.Clamp(value, minValue, maxValue);
    }
}
