/*
 * A scene-level access point for the player's and the opponent's core help buttons; each Awake
 * overwrites the static instance, so the last one to wake wins.
 */
using UnityEngine;

using P31RestKit.MiniJSON;
using P31RestKit.PurchaseBackend.PurchasableItems;

public class DojoHelpPointManager : CalletorBehaviour
{
	private static DojoHelpPointManager mInstance;

	public DOJOCoreHelpButton PlayerCoreHPPoint;
	public DOJOCoreHelpButton OpponentCoreHPPoint;
	
	public static DojoHelpPointManager Get
	{
		get
		{
			return mInstance;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		mInstance = this;
	}
}
