/*
 * Shows one party member in a selection button: an icon sprite, background sprites and a health
 * bar. A press can make that member the controlled player. settingMy binds a role and registers
 * death and health callbacks on it. Those callbacks refresh the health bar and swap the icon
 * between its normal atlas and the gray copy that setTubiaoStyleName builds. Pressing a member
 * that is not isZhiyuan moves the camera to it, makes it the main player, switches the skill UI
 * and updates the eye icon. Awake must have found the sibling widgets under the parent before any
 * of this runs.
 */
using UnityEngine;

public class xd_ui_HeroBtn : MonoBehaviour
{
    //----------------------------------------------------------------------------------------------------
    #region type&Data
    #endregion
    //----------------------------------------------------------------------------------------------------

    //----------------------------------------------------------------------------------------------------
    #region Fields
    private UISprite liveBG;       //活着的人，注意！“勇者”也在这个UI里面的
    private UISprite deadBG;      //死掉的人
    private UISprite pingzhiUI;   //“品质” 显示用icon
    private UISprite tubiaoUI;    //职业图标 显示用icon 
    /// <summary>
    /// Null when the sibling is missing, in which case setRoleHealth does nothing.
    /// </summary>
    private UISlider HPLine_PHero0;

    /// <summary>
    /// Index passed to setRoleEyeIcon when this button is pressed.
    /// </summary>
    public int idxImage;

    public xdBaseRoleLogic roleLg;
    public roleBaseData roleBD;

    /// <summary>
    /// Copy of the icon atlas material with the gray shader; setTubiaoStyleName destroys the
    /// previous copy before making a new one.
    /// </summary>
    public Material grayMtl;
    Shader defaultShdr;
    Shader grayShdr;
    /// <summary>
    /// Copy of the icon atlas that uses grayMtl; swapped in when the bound role dies.
    /// </summary>
    UIAtlas grayAtlas;
    /// <summary>
    /// Atlas that is swapped back in when the role revives.
    /// </summary>
    UIAtlas defaultAtlas;

    bool trackSkill = false;

    /// <summary>
    /// Blocks repeated handling until the press is released.
    /// </summary>
    bool isUp = true;
    #endregion
    //----------------------------------------------------------------------------------------------------

    //----------------------------------------------------------------------------------------------------
    #region static funcs1
    public static xd_ui_HeroBtn getLogic(GameObject obj)
    {
        // Looks up the child named Box_hero under the given object; a missing child makes this
        // throw.
        return obj.transform.FindChild("Box_hero").GetComponent<xd_ui_HeroBtn>();
    }

    public void setTubiaoStyleName(string atlasName, string spriteName)
    {
        // An unknown atlas name leaves the icon and backgrounds untouched and builds no gray copy.
        defaultAtlas = lgAtlasMag.inst.GetThisAtlas(atlasName);
        if(defaultAtlas==null){
            return;
        }
        tubiaoUI.atlas = defaultAtlas;
        tubiaoUI.spriteName = spriteName;

		// Assigning an icon shows the living background.
		liveBG.gameObject.SetActive(true);
		deadBG.gameObject.SetActive(false);

        //-----
        if(!tubiaoUI.atlas)
        {
            // Falls back to the default icon atlas and sprite when the icon still has no usable
            // atlas.
            defaultAtlas = lgAtlasMag.inst.GetThisAtlas(lgAtlasMag.anlyDefaultIconAtlasName());
            tubiaoUI.atlas = defaultAtlas;
            tubiaoUI.spriteName = lgAtlasMag.anlyDefaultIconName();
        }

        if(tubiaoUI.atlas.spriteMaterial)
        {
            // Shaders are looked up once and cached. When Shader.Find does not find the gray
            // shader, it is loaded from Resources instead.
            if(!defaultShdr)
            {
                defaultShdr = Shader.Find("Unlit/Transparent Colored");
                grayShdr = Shader.Find("Custom/TransparentGray");
                if(!grayShdr)
                {
                    grayShdr = (Shader)Resources.Load("shader/TransparentGray", typeof(Shader));
                }
            }
    
            // Copies from an earlier call are destroyed before new ones are made.
            if(grayAtlas)
            {
                Object.Destroy(grayAtlas);
                Object.Destroy(grayMtl);
            }
    
            // The atlas copy is parented under the battle GUI group. Its material copy gets the
            // gray shader, or the default shader when no gray shader was found.
            grayAtlas = (UIAtlas)Object.Instantiate(tubiaoUI.atlas);
			grayAtlas.transform.parent = xdBattleSceneLeader.inst.guiGroup.transform;
            grayMtl = (Material)Object.Instantiate(tubiaoUI.atlas.spriteMaterial);
            if(!grayShdr)
            {
                grayMtl.shader = defaultShdr;
            }
            else
            {
                grayMtl.shader = grayShdr;
            }
            grayAtlas.spriteMaterial = grayMtl;
        }
        else
        {
            // Without a sprite material no gray copy exists, so a death leaves the icon as it is.
            grayAtlas = null;
            grayMtl = null;
        }

        //----
    }

    public void setZhiliangStyleName(string atlasName, string spriteName)
    {
        // Writes to pingzhiUI, which Awake takes from the same BG_PHero object as liveBG.
        pingzhiUI.atlas = lgAtlasMag.inst.GetThisAtlas(atlasName);
        pingzhiUI.spriteName = spriteName;
    }

    public void settingMy(xdBaseRoleLogic _roleLg, roleBaseData _roleBD)
    {
        roleLg = _roleLg;
        roleBD = _roleBD;

        // The handlers stay registered on this role; nothing in this class removes them.
        roleLg.nXzFuncByDeadList.Add(onTrackRoleDead);
        roleLg.nXzFuncByHealthChgList.Add(onRoleHealthChg);
    }
    //----------------------------------------------------------------------------------------------------
    private void onTrackRoleDead(xdBaseRoleLogic whoDead, bool liveOrDead)
    {
        // liveOrDead false means death. The bar is refreshed for this button's own role even when
        // another role triggered the call; the icon swaps only when the role matches.
        if(!liveOrDead)
        {
			//血也空了
			setRoleHealth();

			if(roleLg == whoDead)
			{
				if(grayAtlas)
				{
	                tubiaoUI.atlas = grayAtlas;
	                grayMtl.SetColor("_Color", Color.white);
	                liveBG.gameObject.SetActive(false);
	                deadBG.gameObject.SetActive(true);
				}
				else
				{
					//妹有置灰资源却死掉了
				}
			}
        }
        else
        {
			//再次复活
			if(roleLg == whoDead)
			{
				// Revival restores the normal atlas and the living background; this needs
				// defaultAtlas, which setTubiaoStyleName or Start sets.
				if(defaultAtlas)
				{
	                tubiaoUI.atlas = defaultAtlas;
	                if(grayMtl)
	                {
	                    grayMtl.SetColor("_Color", Color.white);
	                }
	                liveBG.gameObject.SetActive(true);
	                deadBG.gameObject.SetActive(false);
				}
				else
				{
					//妹有置静态资源却活着
				}
			}
        }
    }
    //----------------------------------------------------------------------------------------------------
    private void onRoleHealthChg(xdBaseRoleLogic chgWho)
    {
        // roleLg important!!!
        setRoleHealth();
    }
    //----------------------------------------------------------------------------------------------------
    #endregion
    //----------------------------------------------------------------------------------------------------
    #region build funcs
    #endregion
    //----------------------------------------------------------------------------------------------------
    #region callback Funcs
    //----------------------------------------------------------------------------------------------------
    void Awake()
    {
        // The three lookups below allow a missing child and leave the field null.
        Transform trsOnParent = transform.parent;

        Transform trsTemp = null;
        trsTemp = trsOnParent.FindChild("BG_PHero");
        if (trsTemp)
        {
            pingzhiUI = trsTemp.gameObject.GetComponent<UISprite>();
        }
        else
        {
            pingzhiUI = null;
        }

        trsTemp = trsOnParent.FindChild("IMG_PHero");
        if (trsTemp)
        {
            tubiaoUI = trsTemp.gameObject.GetComponent<UISprite>();
        }
        else
        {
            tubiaoUI = null;
        }

        trsTemp = trsOnParent.FindChild("HPLine_PHero0");
        if (trsTemp)
        {
            HPLine_PHero0 = trsTemp.gameObject.GetComponent<UISlider>();
        }
        else
        {
            HPLine_PHero0 = null;
        }

        // These two lookups need BG_PHero and BG_PHeroDead to exist; pingzhiUI and liveBG end up
        // as the same sprite.
        liveBG = trsOnParent.FindChild("BG_PHero").GetComponent<UISprite>();
		deadBG = trsOnParent.FindChild("BG_PHeroDead").GetComponent<UISprite>();
    }
    //----------------------------------------------------------------------------------------------
    void Start()
    {
        // Gives an icon that has no atlas yet the default icon and the living background.
        if (tubiaoUI && !tubiaoUI.atlas)
        {
            defaultAtlas = lgAtlasMag.inst.GetThisAtlas(lgAtlasMag.anlyDefaultIconAtlasName());
            tubiaoUI.atlas = defaultAtlas;
            tubiaoUI.spriteName = lgAtlasMag.anlyDefaultIconName();

            liveBG.gameObject.SetActive(true);
            deadBG.gameObject.SetActive(false);
        }
    }
    //----------------------------------------------------------------------------------------------
    void OnClick()
    {

    }
    //----------------------------------------------------------------------------------------------

    public void OnPress(bool fPress)
    {
        if (fPress)
        {
            if (isUp)
            {
                isUp = false;

                // With no bound role, the main player is used for both the check and the
                // selection.
                bool tryRoleIsZhiyuan = false;
                if(roleLg==null)
                {
                    tryRoleIsZhiyuan = xdBaseRoleLogic.mainPlayer.isZhiyuan;
                }
                else
                {
                    tryRoleIsZhiyuan= roleLg.isZhiyuan;
                }

                //来自静态资源的icon
                if (!tryRoleIsZhiyuan)
                {
					//选择主角色
		            if(roleLg)
					{
						// The switch happens only when the camera follows a different footman, so
						// pressing the current hero skips the camera, main-player and skill-UI
						// changes.
						if(cameraControl.inst.footman != roleLg.footMan)
						{
							cameraControl.inst.setAnimFootman(roleLg.footMan, 0.3f);
							xdScene3dUI.inst.setEyeMark(roleLg.footMan);
							roleLg.rechoosePlayerMainPlayer();
							xdBattleUIMgr.inst.switchRoleSkillOnUI(roleLg);
						}
					}
					else
					{
						if(cameraControl.inst.footman != xdBaseRoleLogic.mainPlayer.footMan)
						{
							cameraControl.inst.setAnimFootman(xdBaseRoleLogic.mainPlayer.footMan, 0.3f);
							// With no bound role, the eye mark is cleared rather than set.
							xdScene3dUI.inst.setEyeMark(null);
							xdBaseRoleLogic.mainPlayer.rechoosePlayerMainPlayer();
							xdBattleUIMgr.inst.switchRoleSkillOnUI(xdBaseRoleLogic.mainPlayer);
						}
					}
					
					//--- gLogTag
					if(xdBaseRoleLogic.mainPlayer.attackTarget)
					{
						// Logs the health of the main player's attack target, if there is one.
						Debug.Log("boss_Health_Value__:"+xdBaseRoleLogic.mainPlayer.attackTarget.propIO.getAgeHealthProp());
					}

					//--- 界面也设置
                    xdBattleUIMgr.inst.setRoleEyeIcon(idxImage);

                    // Plays on every press of a member that is not isZhiyuan, whether or not the
                    // selection changed.
                    lgByUseBattleScene.inst.PlayBattleMusic(BattleMusicMsgType_.PlayEve, lgByUseBattleScene.inst.MusicEveKeyList_[11]);
                }
            }
        }
        else
        {
            if (!isUp)
            {
                isUp = true;
            }
        }
    }
    //----------------------------------------------------------------------------------------------
    void Update()
    {

    }
	//////////////////////////////////////////////////////////////////////////////////////
	#endregion

	//----------------------------------------------------------------------------------------------------
	#region memberFunc


    private void setRoleHealth()
    {
        // Bar fraction is current health over final health: 350 of 500 gives 0.7. Skipped when no
        // role is bound or the bar is missing.
        if (roleLg && HPLine_PHero0)
        {
            double dAge = roleLg.propIO.getAgeHealthProp();
            double dTotal = roleLg.propIO.getFinalHealthProp();

            HPLine_PHero0.sliderValue = (float)(dAge / dTotal);
        }
    }
    //////////////////////////////////////////////////////////////////////////////////////
    #endregion
    //----------------------------------------------------------------------------------------------------
}
