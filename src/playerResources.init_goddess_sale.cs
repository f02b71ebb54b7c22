using System.Collections.Generic;

public partial class playerResources
{
    // 按持有的魂卡开放女神兑换: a goddess whose soul cards the player holds is opened for exchange.
    public void init_goddess_sale()
    {
        foreach (KeyValuePair<int, goddessData> item in BabyCallConfig.Ins.dic_goddess)
        {
            goddessData data = item.Value;
            int count = 0;
            dic_fight_soul.TryGetValue(data.soul_id, out count);
            if (count > 0)
            {
                data.activeGoddess();
            }
        }
    }
}
