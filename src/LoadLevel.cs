using UnityEngine;

public class LoadLevel : MonoBehaviour {

    private void Start()
    {
        // Loads whichever level the manager names as soon as this scene starts.
        Application.LoadLevel(HakitsuManager.Get.LevelToLoad);
    }

	// Update is called once per frame
	private void Update ()
    {

	}
}
