/*
 * Holds one player's id, alias and optional profile photo, read from a PNG named after the player
 * id in a given folder. The photo loads at construction or later through SetPathToProfilePhoto,
 * which never replaces one already loaded.
 */
using UnityEngine;
using System.IO;

public class GcPlayer {
	#region Private members
	private string mGcId;
	private string mDisplayName;
	private Texture2D mProfilePhotoTexture;
	#endregion

	// Class constructor
	public GcPlayer(GameCenterPlayer p, string pathToPhotos) {
		mGcId = p.playerId;
		mDisplayName = p.alias;
		if (!string.IsNullOrEmpty(pathToPhotos)) {
			string filename = Path.Combine( pathToPhotos, mGcId );
			filename = Path.ChangeExtension( filename, "png" );
			LoadPhoto ( filename );
		}
	}
	
	#region External access
	public Texture2D ProfilePhoto {
		get { return mProfilePhotoTexture; }
	}
	public string DisplayName {
		get { return mDisplayName; }
	}

	public void SetPathToProfilePhoto(string path) {
		if ( mProfilePhotoTexture == null )
			LoadPhoto ( path );
	}
	#endregion
	
	#region Implementation
	/// <summary>
	/// Leaves the texture null when the file is absent, so callers can test ProfilePhoto for null
	/// to see whether a photo exists.
	/// </summary>
	private void LoadPhoto(string filename) {
		if ( File.Exists( filename ) == true ) {
			// create the texture with any size - it will be resized when it reads
			// the image data
			mProfilePhotoTexture = new Texture2D( 4, 4 );

			using ( FileStream file = new FileStream( filename, FileMode.Open, FileAccess.Read ) ) { 
				byte[] imageData = new byte[ file.Length ];
				file.Read( imageData, 0, (int)file.Length );
				mProfilePhotoTexture.LoadImage( imageData );
			}
		}
	}
	#endregion
}
