/*
 * Spins a 3D rigidbody around its local x axis while the up or down arrow is held. The spin is
 * passed to a shader property on motionVectorRenderer's material.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;

    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin cap to 100 radians per second.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.Acceleration);

        // Example: an angular x of -10 gives 0.1. The clamp to ±0.25 makes every spin faster than
        // 25 rad/s show the same value.
        float rotationAmount = -m_Rigidbody.angularVelocity.x / 100.0f;
        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(rotationAmount, -0.25f, 0.25f));
    }

    static class Uniforms
    {
        /// <summary>
        /// The property ID is looked up once and cached, so no string lookup happens each frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
