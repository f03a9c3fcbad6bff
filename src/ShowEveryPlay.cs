/*
 * Button click handler whose body is empty, so clicks do nothing.
 */
using UnityEngine;

public class ShowEveryPlay : MonoBehaviour
{
	public void OnClick () {
	}
}
