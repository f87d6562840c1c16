public enum ABILITYTYPE: int
{
	NONE = 0,
	BOMB = 1,
	VERTICAL_DESTROY = 2,
	HORIZONTAL_DESTROY = 3
}

/// <summary>
/// BOMB is 4 here but 1 in ABILITYTYPE.
/// </summary>
public enum ATTACKTYPE: int
{
	NONE = 0,
	NORMAL = 1,
	VERTICAL = 2,
	HORIZONTAL = 3,
	BOMB = 4
}

public enum CAMERATYPE: int
{
	MAIN = 0,
	UI = 1
}
