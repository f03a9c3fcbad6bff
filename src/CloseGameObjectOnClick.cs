/*
 * Deactivates the GameObject assigned to ClosedGameObject when this object is clicked.
 */
using UnityEngine;

public class CloseGameObjectOnClick : CalletorBehaviour
{
    public GameObject ClosedGameObject;

    protected override void Awake()
	{
		base.Awake ();
	}

	void OnClick()
	{
		ClosedGameObject.SetActive(false);        		
	}
}
