/// <summary>
/// Four alignment modes with implicit values 0 to 3, DEFAULT first and STRETCH last.
/// </summary>
public enum MEGUIAlign
{
	DEFAULT,
	LEFT,
	RIGHT,
	STRETCH,
}
