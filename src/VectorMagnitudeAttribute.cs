/*
 * Editor property attribute carrying a target vector magnitude, 1 when built without an argument.
 */
using UnityEngine;

public class VectorMagnitudeAttribute : PropertyAttribute
{
    public float Magnitude { get; protected set; }

    public VectorMagnitudeAttribute()
        : this(1.0f)
    {

    }

    public VectorMagnitudeAttribute(float magnitude)
    {
        Magnitude = magnitude;
    }
}
