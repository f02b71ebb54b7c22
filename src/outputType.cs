/// <summary>
/// Kind of an explore gain (SoLog gain.getType, the server's reward type): 1 resource, 2 item,
/// 3 coin/diamond/merit/repute got at once.
/// </summary>
public enum outputType
{
	OUTPUT_RESOURCE_T = 1,
	OUTPUT_CARD_T = 2,
	OUTPUT_RES_LITTLE_T = 3,
}
