/// <summary>
/// Eight player actions, four directions then four spell slots, numbered 0 to 7.
/// </summary>
public enum PlayerBind
{
	Up,
	Down,
	Left,
	Right,
	Spell1,
	Spell2,
	Spell3,
	Spell4,
};
