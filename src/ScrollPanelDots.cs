using UnityEngine;

/// <summary>
/// Holds the page-dot objects set in the inspector.
/// </summary>
public class ScrollPanelDots : CalletorBehaviour 
{
	public GameObject[] DotArray;
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	void Start() 
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
