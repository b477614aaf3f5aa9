/// <summary>
/// Lets an instance be tested as a boolean: false only for null.
/// </summary>
public class Nullable
{
	public static implicit operator bool(Nullable o)
	{
		if(o == null)
			return false;
		
		return true;
	}
}
