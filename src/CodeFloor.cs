/*
 * Follows a reference object's x and z each frame while holding the height at 0.1.
 */
using UnityEngine;

public class CodeFloor : MonoBehaviour
{
public	GameObject Reference;
	public CodeFloor ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void LateUpdate()
	{
		Vector3 pos = Reference.transform.position;
		pos.y = 0.1f;
		transform.position = pos;
	}
}
