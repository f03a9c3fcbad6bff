/*
 * Raises one of two events, each carrying this object's Id as VictimId and each raised only when
 * it has subscribers: OnEventAttacked raises EventAttacked, and OnEventAttackedOnBlocker raises
 * EventProjectileHitOnBlockerObject.
 */
using UnityEngine;

public class DamageEventHandler : CalletorBehaviour
{
	public class AttackedEventArgs
	{
		public int VictimId;
		
		public AttackedEventArgs(int id)
		{
			VictimId = id;
		}
	}
	
	public delegate void AttackedHandler(object sender, AttackedEventArgs args);
	public event AttackedHandler EventAttacked;
	public event AttackedHandler EventProjectileHitOnBlockerObject;
	
	
	// Outlet
	public Weapon AttackerWeapon;
	
    /// <summary>
    /// Hidden from the inspector; every event reports whatever value it holds when raised.
    /// </summary>
    [IgnoreValidation]
    [HideInInspector]
    public int Id;
	
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	public void OnEventAttackedOnBlocker()
	{
		if (EventProjectileHitOnBlockerObject != null)
		{
			EventProjectileHitOnBlockerObject.Invoke(this, new AttackedEventArgs(Id));
		}
	}

	public void OnEventAttacked()
	{
		if (EventAttacked != null)
		{
			EventAttacked.Invoke(this, new AttackedEventArgs(Id));
		}
	}
}
