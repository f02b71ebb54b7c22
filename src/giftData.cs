/// <summary>
/// Declares no fields or behaviour beyond an empty parameterless constructor.
/// </summary>
public class giftData 
{
	public giftData () 
	{
	}

}
