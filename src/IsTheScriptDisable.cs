using UnityEngine;

/// <summary>
/// Logs the object's name whenever this component is disabled.
/// </summary>
public class IsTheScriptDisable : CalletorBehaviour {

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
	}	
	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnDisable()
	{
		Debug.Log(gameObject.name);
	}
}
