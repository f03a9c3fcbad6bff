using UnityEngine;

// Add the Comment.cs component to a gameObject to allow comments to be placed. These will then be ignored at runtime
public class Comment : MonoBehaviour 
{
    /// <summary>
    /// Editor note only; nothing reads it.
    /// </summary>
    public string Message;
}
