/*
 * Button click handler with an empty body; clicks do nothing.
 */
using UnityEngine;

public class WatchReplay: MonoBehaviour {
	public void OnClick () {
	}
}
