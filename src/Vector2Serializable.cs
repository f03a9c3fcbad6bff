/*
 * Serializable pair of floats that converts to and from Unity's Vector2, with support for copying,
 * text output and subtraction.
 */
using UnityEngine;

[System.Serializable]
public class Vector2Serializable
{
    public float x;
    public float y;

    public Vector2Serializable()
    {
        
    }

    public Vector2Serializable(float initX, float initY)
    {
        x = initX;
        y = initY;
    }

    public Vector2Serializable(Vector2 vec)
    {
        x = vec.x;
        y = vec.y;
    }

    public Vector2 ToUnityVector2()
    {
        return new Vector2(x, y);
    }

    /// <summary>
    /// The memberwise copy is fully independent, since both fields are floats.
    /// </summary>
    public Vector2Serializable Clone()
    {
        var cloned = (Vector2Serializable) this.MemberwiseClone();
        return cloned;
    }

    public override string ToString()
    {
        return new Vector2(x, y).ToString();
    }

    /// <summary>
    /// Subtracts component by component into a new instance; for example, (3,5) - (1,2) gives
    /// (2,3).
    /// </summary>
    public static Vector2Serializable operator -(Vector2Serializable a, Vector2Serializable b)
    {
        return new Vector2Serializable(a.x - b.x, a.y - b.y);
    }
}
