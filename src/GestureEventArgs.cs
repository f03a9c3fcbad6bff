/*
 * Carries the 2D position of a gesture, set once by the constructor and exposed read-only.
 */
using UnityEngine;

public class GestureEventArgs : System.EventArgs
{
    private Vector2 m_position;

    public GestureEventArgs(Vector2 position)
    {
        m_position = position;
    }

    public Vector2 Position
    {
        get
        {
            return m_position;
        }
    }
}
