// Stand-in for the login/pay SDK's SFOnlineUser: the signed-in channel user, as yj_sdk builds it from the
// SDK's login result and loginModule reads it back.
public class SFOnlineUser
{
    long id;
    string channelId;
    string channelUserId;
    string userName;
    string token;
    string productCode;

    public SFOnlineUser(long id, string channelId, string channelUserId, string userName, string token, string productCode)
    {
        this.id = id;
        this.channelId = channelId;
        this.channelUserId = channelUserId;
        this.userName = userName;
        this.token = token;
        this.productCode = productCode;
    }

    public string getChannelId()
    {
        return channelId;
    }

    public string getChannelUserId()
    {
        return channelUserId;
    }

    public string getToken()
    {
        return token;
    }

    public string getProductCode()
    {
        return productCode;
    }
}
