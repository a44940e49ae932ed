/// <summary>
/// Kinds used by walk tasks and DestroyTask; each value's number indexes GameData.TaskMaxNumber, so
/// the two orders must match.
/// </summary>
public enum DestroyObjectsType {
	Coin,
	Eggs,
	Buoy,
	Chick,
	Cloud,
	Piggy,
	House,
	Monster,
	Tent,
	Umbrella,
	Boat,
	Tree,
	HotAirBalloon,
	FruitCartShop
}
