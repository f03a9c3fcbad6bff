/*
 * Startup screen for the Android expansion (OBB) file. In the editor it loads the next scene at
 * once. Otherwise it asks GooglePlayDownloader for the main OBB path and offers a download button
 * when the file is missing. A coroutine polls until the file appears, opens it through WWW while
 * showing progress, and loads MainMenu.
 */
using UnityEngine;
using System.Collections;

public class OBBLoader : MonoBehaviour 
{
	private string expPath;
	private bool alreadyLogged;
	private bool downloadStarted;
    private bool loadingNextScene;

	private string logtxt = string.Empty;
	private string progress = string.Empty;

	void OnGUI() {
        if(loadingNextScene == true)
        {
            return;
        }

        // In the editor the OBB check is skipped and the next scene in build order loads. The flag
        // stops OnGUI from starting that load again on each GUI pass.
        if(Application.isEditor == true)
        {
            loadingNextScene = true;
            Application.LoadLevelAsync(Application.loadedLevel+1);
            return;
        }

		expPath = GooglePlayDownloader.GetExpansionFilePath ();
		
		
		if (expPath == null) {
			GUI.Label(new Rect(10, 10, Screen.width-10, 20), "External storage is not available!");
		} else {
			
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			
			// alreadyLogged makes this automatic start happen once, on the first GUI pass where
			// storage is available.
			if(!alreadyLogged) {
				alreadyLogged = true;
				
				if(mainPath != null) {
					StartCoroutine(loadLevel());
				}
			}
			
			GUI.Label(new Rect(10, 10, Screen.width-10, Screen.height-10), logtxt + " " + progress);
			
			if (mainPath == null) {
				
				GUI.Label(new Rect(20, Screen.height - 120, Screen.width - 10, 60), "The game needs to download content. A WIFI connection is recommended.");
				
				if (GUI.Button(new Rect(140, Screen.height - 90, 250, 60), "Start Download !")) {

					GooglePlayDownloader.FetchOBB();
					StartCoroutine(loadLevel());
				}
			}
			
		}
	}
	
	protected IEnumerator loadLevel() {
		string mainPath;
		
		// Polls every half second until the main OBB path exists, so it also waits out a download
		// started by the button.
		do {
			
			yield return new WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			
			if(mainPath != null) {
				log("mainPath: " + mainPath);
				
			}
			
		} while (mainPath == null);
		
		
		// downloadStarted stops both start points, the automatic one and the button, from loading
		// the file twice.
		if(!downloadStarted) {
			//start le download ici
			downloadStarted = true;
			string uri = "file://" + mainPath;
			Debug.LogWarning(uri);
			// The 0 is the cache version number passed to LoadFromCacheOrDownload.
			WWW www = WWW.LoadFromCacheOrDownload(uri, 0);

			while (!www.isDone) {
				progress = (www.progress * 100) + "%";
				yield return null;
			}
			
			if (www.error != null) {
				log("wwww error "+www.error);
			} else {
				Application.LoadLevel("MainMenu");
			}
		}
	}
	
	void log(string t) {
    }
}
