using UnityEngine;

/// <summary>
/// Tiled sprites are used for backgrounds. Tiled sprite's pivot point should be set to top-left for proper results.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Reports Tiled so the sprite is treated as tiled rather than sliced.
	/// </summary>
	public override Type type { get { return Type.Tiled; } }
}
