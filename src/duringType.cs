/// <summary>
/// Battle type (SetDuType, DUType_) of a friendly arena fight.
/// </summary>
public enum duringType
{
	DT_ArenaFriend = 7,	//DUType_.FriendsLearn
}
