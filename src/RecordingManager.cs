using UnityEngine;

/// <summary>
/// No members of its own; everything comes from CalletorBehaviour.
/// </summary>
public class RecordingManager : CalletorBehaviour 
{
}
