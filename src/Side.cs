/// <summary>
/// Positions with explicit values rising by 5 from Down to Up, the horizontal ones ordered left to
/// right.
/// </summary>
public enum Side : int
{
	Down = 5,
	Left = 10,
	Leftin = 15,
	CenterLeft = 20,
	Center = 25,
	CenterRight = 30,
	Rightin = 35,
	Right = 40,
	Up = 45
}
