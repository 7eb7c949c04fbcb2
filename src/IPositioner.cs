/// <summary>
/// Gives an object a single hook to set its own z (depth) position.
/// </summary>
public interface IPositioner
{
	void SetZPosition();
}
