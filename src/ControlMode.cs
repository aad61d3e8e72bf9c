/// <summary>
/// Names two control schemes, numbered from 1, so no member equals zero.
/// </summary>
public enum ControlMode
{
	simple = 1,
	touch = 2
}
