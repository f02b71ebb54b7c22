/// <summary>
/// Plain data holder of nine public integer fields, each zero until assigned, with no methods.
/// </summary>
public class VipPrice {
    public int NowTime = 0;
    public int sta_price = 0;
    public int coin_price = 0;
    public int coin_amount = 0;
    public int skill_price = 0;
    public int epic_price = 0;
    public int revice_price = 0;
    public int jjcRefresh_price = 0;
    public int shop_price = 0;
}
