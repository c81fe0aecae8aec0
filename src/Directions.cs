/// <summary>
/// Four directions; GameScene gives its FallingPillar right.
/// </summary>
public enum Directions
{
	left,
	right,
	forward,
	back
}
