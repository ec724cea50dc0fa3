using System;
using UnityEngine;

/// <summary>
/// An int range, min inclusive and max exclusive.
/// </summary>
[Serializable]
public class MinMaxInt {
    public int min;
    public int max;

    public bool IsInner( int value ) {
        return value >= min && value < max;
    }
}

/// <summary>
/// Draws a MinMaxInt as one slider between min and max.
/// </summary>
public class MinMaxAttribute : PropertyAttribute {
    public readonly float min, max;
    public readonly string minField, maxField;

    public MinMaxAttribute( float min, float max, string minField, string maxField ) {
        this.min = min;
        this.max = max;
        this.minField = minField;
        this.maxField = maxField;
    }
}
