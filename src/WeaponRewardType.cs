/// <summary>
/// Four reward kinds: cash, or one of three named weapons.
/// </summary>
public enum WeaponRewardType
{
	EarnCash,
	Baton,
	FryingPan,
	LightSaber
}
