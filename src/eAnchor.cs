/// <summary>
/// Where on the screen something is anchored: a side, or a corner made of a vertical and a
/// horizontal side. No flag means the centre.
/// </summary>
[System.Flags]
public enum eAnchor
{
	Left = 1,
	Right = 2,
	Top = 4,
	Bottom = 8,
	BottomLeft = Bottom | Left
}
