/*
 * Shows the player's portrait and level, and shows them again whenever an lgCheckUpdate of type
 * Player fires CB_Update. IniPlayerPic adds that watcher once and registers the callback;
 * OnDestroy calls Del and DestroyCB on it.
 */
using UnityEngine;

public class lgPlayerPictureMag : MonoBehaviour 
{
    public UISprite PlayerPic;
    public UILabel PlayerLv;

    lgCheckUpdate MyCheckUpdate;
    
    // Use this for initialization
    void Start()
    {
        IniPlayerPic();
    }
    public void IniPlayerPic()
    {
        UpdataPlayerInfo();

        // Reuses an existing watcher, so calling IniPlayerPic again does not add a second
        // component.
        if(MyCheckUpdate == null)
        {
            MyCheckUpdate = gameObject.AddComponent<lgCheckUpdate>();
        }
        MyCheckUpdate.Ini(CB_Update, UICheckType_.Player);
    }
    public void UpdataPlayerInfo()
    {
        if (PlayerPic)
        {
            // Element 0 of Hero_Big_Head names the atlas. Careers 1, 2 and 3 pick elements 1, 3
            // and 6 as the sprite, and any other career keeps the previous sprite.
            PlayerPic.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.Hero_Big_Head[0]);
            int _ID = dotaClient.Ins.theMe.prop.hero_career;
            switch(_ID)
            {
                case 1:
                    PlayerPic.spriteName = equipDefine.Hero_Big_Head[1];
                    break;
                case 2:
                    PlayerPic.spriteName = equipDefine.Hero_Big_Head[3];
                    break;
                case 3:
                    PlayerPic.spriteName = equipDefine.Hero_Big_Head[6];
                    break;
            }
            PlayerPic.gameObject.SetActive(false);
        }
        if (PlayerLv)
        {
            PlayerLv.text = UIStringMag.inst.UI_DU_NeedLv + dotaClient.Ins.theMe.lvl.ToString();
        }
    }
    public void CB_Update()
    {
        UpdataPlayerInfo();
    }
    void OnDestroy()
    {
        if(MyCheckUpdate != null)
        {
            MyCheckUpdate.Del();
            MyCheckUpdate.DestroyCB();
        }
    }
}
