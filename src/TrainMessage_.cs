/// <summary>
/// Message handed to a tutorial through GetMessage/DoMessage.
/// </summary>
public struct TrainMessage_
{
}
