/// <summary>
///   地图表里我方/友方的AI行为 (mapBaseInfo.meAction, friendAction)
/// </summary>
public enum lgAIAction
{
}
