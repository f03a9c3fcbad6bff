using UnityEngine;

/// <summary>
/// Has no behaviour; forceResize is read nowhere in this class.
/// </summary>
public class ResizeRoot : MonoBehaviour {
	
	public bool forceResize = false;
	
	// Use this for initialization
	void Start () 
	{
  }
	
	// Update is called once per frame
	void Update () 
	{
	}
}
