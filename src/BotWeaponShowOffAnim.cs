/// <summary>
/// Plain holder of seven settable animation-name strings: idle, plus entering, playing and leaving
/// both the melee and the ranged show-off.
/// </summary>
public class BotWeaponShowOffAnim {
	public string MeleeToIdle { get; set; }
	public string MeleeAnim { get; set; }
	public string IdleToMelee { get; set; }
	public string RangeToIdle { get; set; }
	public string RangeAnim { get; set; }
	public string IdleToRange { get; set; }
	public string Idle { get; set; }
}
