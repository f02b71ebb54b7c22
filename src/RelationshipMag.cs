/*
 * Drives a panel that lists one character's bonds. OpenUI picks the character whose real id
 * matches lgHeroDefine's ShowHeroMsg, searching the owned list plus the player's own character. It
 * then builds one row per bond, slides the panel in and loads the 3D model; QuitUI destroys the
 * rows and slides the panel out. Active bonds go into one grid. An inactive bond goes to that same
 * grid when JudegeBabyGet is true for its condition character, and otherwise to a second grid
 * placed below it. Every row created is kept in RelationshipList so the next rebuild or quit can
 * destroy it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RelationshipMag : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance that runs Start, and cleared when any instance is destroyed.
	/// </summary>
	public static RelationshipMag Ins = null;
    public UITweener TweenPosition;	
	public UIGrid BabysFather;
	public UIGrid NoGetBabyFather;
	public GameObject NoGetBaby;

	public GameObject RelationshipPrefeb;
	public GameObject HeadPicPrefeb;
	
	public UILabel  PvpFight;
	/// <summary>
	/// Vertical step per counted row, used to move the NoGetBaby header below the first grid.
	/// </summary>
	public int MidDistence;
	
	public UISprite LeftSprite;
	public UISprite RightSprite;
	
	/// <summary>
	/// Character whose bonds are shown. SetBaby chooses it, and the previous pick is kept when no
	/// match is found.
	/// </summary>
	private normalRoleBase BabyInfo;
	private List<normalRoleBase> allbabylist=new List<normalRoleBase>();
	private List<GameObject> RelationshipList=new List<GameObject>();
	
	// Use this for initialization
	void Start()
	{
		if (Ins == null) {
			Ins = this;
		}

		// Both side sprites are switched once, at start, to the atlas returned by transGrayAtlas.
		LeftSprite.atlas = lgAtlasMag.transGrayAtlas (LeftSprite.atlas);
		RightSprite.atlas = lgAtlasMag.transGrayAtlas (RightSprite.atlas);
	}

	void OnDestroy(){
		Ins = null;
	}
	
	public void re_login_game()
	{
		QuitUI();
	}
	
	public void OpenUI()
	{
		SetBaby();
		SetRightBabys();

		TweenPosition.Play (true);

		// Runs after the rows are built, using BabyInfo as SetBaby left it.
		showRoleMgr.Ins.load3DModel(BabyInfo, false);
	}
	
	public void  QuitUI()
	{
		ClearRelationList();
		allbabylist.Clear();

		
		TweenPosition.Play (false);
	}
	
	//点击返回
	public void ReturnOnClick(GameObject fromObject)
	{
		TweenPosition.Play (false);	
		// UIReturnBack is sent to the caller object after the slide-out has started.
		fromObject.SendMessage ("UIReturnBack");
	}
	
	private void  SetBaby()
	{
		allbabylist.Clear();
		// The candidates are the owned list followed by the player's own character, so theMe is
		// checked last.
		allbabylist.AddRange(babyPackMgr.Ins.list_baby_SB);
		allbabylist.Add(dotaClient.Ins.theMe);
		for (int i = 0; i<allbabylist.Count ; i++ ) 
		{
			// The first match wins; the break means later entries with the same real id are
			// ignored.
			if(allbabylist[i].prop.real_id == lgHeroDefine.inst.ShowHeroMsg.real_Id)
			{
				BabyInfo = allbabylist[i];
				break;
			}
		}
	}
	
	private void SetLeftBaby(SMBase _Smbase)
	{
		// Each row receives this object and this method name through SetFun, so a row can pass its
		// bond to the detail window.
		PopInformationWindow.ins.RelationshipDetial.InitRelations(_Smbase);
	}
	
	private void  SetRightBabys()
	{
		// With no chosen character nothing is rebuilt and the old rows stay.
		if(BabyInfo!=null)
		{
			int nGetCount = 0;
			//清理羁绊列表
			ClearRelationList();
		
			// Shown by default, and hidden at the end only when nGetCount equals the number of
			// bonds.
			NoGetBaby.SetActive(true);
			string StrName = string.Empty;
			
			// The player's own character gets a fixed label instead of its nickname. This prefix
			// starts every effect text.
			if(BabyInfo == dotaClient.Ins.theMe)
			{
				StrName = "主角";
			}
			else
			{
				StrName = BabyInfo.nickName;
			}
		
			//已获得羁绊
			for(int i =0;i<BabyInfo.SMList.Count;++i)
			{
				// Active bond rows are parented to BabysFather at once, and each one adds 1 to
				// nGetCount.
				SMBase SM = BabyInfo.SMList[i];
				if(SM.is_active)
				{
					GameObject Go = Instantiate (RelationshipPrefeb) as GameObject;
					Go.transform.parent = BabysFather.transform;
					Go.transform.localPosition=(Vector3.zero);
					Go.transform.localScale=(Vector3.one);
					
					GameObject HeadPic = Instantiate (HeadPicPrefeb) as GameObject;
					HeadPic.transform.parent=Go.transform.FindChild("Icon");
					HeadPic.transform.localPosition=(Vector3.zero);
					HeadPic.transform.localScale=(Vector3.one);
					//改名字
					for(int j=0;j<SM.refData.list_condition.Count;++j)
					{
						// With several conditions, each pass overwrites the name, icon, stars and
						// effect text, so the row ends up showing the last condition's character.
						int RealId = SM.refData.list_condition[j].real_id;
						int  quality = GetConditionBaby(RealId).prop.quality;//品质
						Go.GetComponent<lgRelationshipItem>().SetName("[f2f2f2]"+GetConditionBaby(RealId).nickName+"[-] "+UIStringMag.inst.friendjihuo+",");
						
						HeadPic.GetComponent<lgHeroCardMag>().InitTouxiang(GetConditionBaby(RealId));
						HeadPic.GetComponent<lgHeroCardMag>().SetStars(GetConditionBaby(RealId).star);
						Go.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
						Go.GetComponent<UIButtonMessage>().functionName = "CB_Baby";
						Go.GetComponent<UIButtonMessage>().target = Go;
						Go.GetComponent<lgRelationshipItem>().SetBabyInfo(SM);
						Go.GetComponent<lgRelationshipItem>().SetFun(gameObject, "SetLeftBaby");
						
						// Uses the condition character's star count. For example, base 5, 3 stars
						// and qtt 2 give 5 + 3*2*2/2 = 11.
						int AffectNum = FriendPlus((int)SM.refData.baseValue,GetConditionBaby(RealId).star,(int)SM.refData.qttValue);
						Go.GetComponent<lgRelationshipItem>().SetLabel_affect(StrName+StringEffect(SM.SMprop.prop_id)+" [f2f2f2]"+AffectNum +"%[-]");
						
					}
					RelationshipList.Add(Go);
					nGetCount++;
				}
			}
				
			// Asks the grid to lay out the active rows on its next update.
			BabysFather.repositionNow = true;
	
			//未获得羁绊
			for(int i=0;i<BabyInfo.SMList.Count;++i)
			{
				SMBase SM = BabyInfo.SMList[i];
				if(!SM.is_active)
				{
					// Inactive bond rows are not parented yet; where each one goes depends on the
					// condition checks below.
					GameObject Go = Instantiate (RelationshipPrefeb) as GameObject;
					GameObject HeadPic = Instantiate (HeadPicPrefeb) as GameObject;
					HeadPic.transform.parent=Go.transform.FindChild("Icon");
					HeadPic.transform.localPosition=(Vector3.zero);
					HeadPic.transform.localScale=(Vector3.one);
					//改名字
					for(int j=0;j<SM.refData.list_condition.Count;++j)
					{
						int  quality = SM.refData.list_condition[j].quality;//品质
						int idd = SM.refData.list_condition[j].real_id;
						// When JudegeBabyGet is true, the row joins the first grid and nGetCount
						// rises once per such condition, so a bond with several conditions can add
						// more than 1.
						if(JudegeBabyGet(GetConditionBaby(idd)))
						{
							Go.GetComponent<lgRelationshipItem>().SetName(UIStringMag.inst.UI_GrayColor+GetConditionBaby(idd).nickName+" "+UIStringMag.inst.friendnotjihuo+",[-]");						
							HeadPic.GetComponent<lgHeroCardMag>().InitGrayTouxiang(GetConditionBaby(idd));
							HeadPic.GetComponent<lgHeroCardMag>().SetStars(0);
							
							Go.transform.parent = BabysFather.transform;
							Go.transform.localPosition=(Vector3.zero);
							Go.transform.localScale=(Vector3.one);
							nGetCount++;
						}
						
						// Otherwise the row goes under NoGetBabyFather. With several conditions,
						// the last check decides the final parent.
						if(!JudegeBabyGet(GetConditionBaby(idd)))
						{
							Go.GetComponent<lgRelationshipItem>().SetName(UIStringMag.inst.UI_GrayColor+GetConditionBaby(idd).nickName+" "+UIStringMag.inst.friendnotjihuo+",[-]");						
							HeadPic.GetComponent<lgHeroCardMag>().InitGrayTouxiang(GetConditionBaby(idd));
							HeadPic.GetComponent<lgHeroCardMag>().SetStars(0);
							
							Go.transform.parent= NoGetBabyFather.transform;
							Go.transform.localPosition=(Vector3.zero);
							Go.transform.localScale=(Vector3.one);
						}
						//设信息
						Go.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
						Go.GetComponent<UIButtonMessage>().functionName = "CB_Baby";
						Go.GetComponent<UIButtonMessage>().target = Go;
						Go.GetComponent<lgRelationshipItem>().SetBabyInfo(SM);
					}
					// Set once per row, after all conditions, unlike the active rows where it is
					// set inside the loop.
					Go.GetComponent<lgRelationshipItem>().SetFun(gameObject, "SetLeftBaby");
					
					// The star count is fixed at 1, so the term 1*0*qtt/2 is 0 and the shown bonus
					// is just the base value.
					int AffectNum = FriendPlus((int)SM.refData.baseValue,1,(int)SM.refData.qttValue);
					Go.GetComponent<lgRelationshipItem>().SetLabel_affect(UIStringMag.inst.UI_GrayColor+StrName+StringEffect(SM.SMprop.prop_id)+" "+AffectNum+"%");
					
					RelationshipList.Add(Go);
					//未获得的羁绊一起加在NoGetBabyGird下，位置调整至所有已获得羁绊下方
				}
			}	
			
			if(nGetCount==BabyInfo.SMList.Count)
			{
				NoGetBaby.SetActive(false);
			}
			// Places the header below the counted rows. For example, MidDistence 100 and 2 counted
			// rows put it at y = 216 - 200 = 16, with z at -50.
			NoGetBaby.transform.localPosition = new Vector3(0,216-MidDistence*nGetCount,-50);
			NoGetBabyFather.repositionNow = true;
			
			// Shows the chosen character's fight value as text.
			PvpFight.text = BabyInfo.getFight()+"";
		}
	}

	public int FriendPlus(int BaseNum,int Star, int qtt)
	{
		// The bonus grows with qtt times Star*(Star-1)/2. Star*(Star-1) is always even, so the
		// division is exact. For example, base 10, Star 2 and qtt 3 give 10 + 2*1*3/2 = 13, and
		// Star 1 adds nothing.
		int NowValue = BaseNum + Star*(Star-1)*qtt/2;
		
		return NowValue;
	}
	
	public void  ChoseBabyHeadInfo()
	{
		// Runs the same rebuild as OpenUI for the current ShowHeroMsg id, without the slide-in or
		// the model load.
		SetBaby();
		SetRightBabys();
	}
	
	private void  ClearRelationList()
	{
		for (int i = 0; i < RelationshipList.Count; i++) 
		{
			// Each row is detached before Destroy because Destroy only takes effect at the end of
			// the frame. Without this, the next grid reposition would still see the old rows.
			RelationshipList[i].transform.parent=null;
			Destroy(RelationshipList[i]);
			RelationshipList[i] = null;
		}
		
		RelationshipList.Clear();
		
	}
	
	public normalRoleBase GetConditionBaby(int real_ID)
	{

		// The player's own character is checked first, then the owned list. The result is null
		// when the id matches neither.
		if(real_ID == dotaClient.Ins.theMe.prop.real_id)
		{
            return dotaClient.Ins.theMe;
        }

		for(int i =0;i<babyPackMgr.Ins.list_baby_SB.Count;++i)
		{
            if( real_ID == babyPackMgr.Ins.list_baby_SB[i].prop.real_id )
			{
                return babyPackMgr.Ins.list_baby_SB[i];
            }
        }

        return null;
    }
	
	//-------方法羁绊加成属性-------
	public string StringEffect (xdRolePropSpc.enuXdRoleProp Prop_Id)
	{
		// Each listed property gets the AddState prefix plus the text at the enum's int value.
		// rpRotSpeed and any unlisted value give an empty string.
		string str = string.Empty;
		
		switch (Prop_Id) 
		{
		case xdRolePropSpc.enuXdRoleProp.rpHealth:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpHealthRecv:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpMana:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpManaRecv:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpRotSpeed:
			break;
		case xdRolePropSpc.enuXdRoleProp.rpWalkSpeed:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpAttack:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpNoAttack:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpAttackCDTime:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpAttackDblPre:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpDefense:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpMagicDefense:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpDodgePre:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpHealthStealPre:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpShield:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpAiView:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpHealthRecvPre:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpRealDefensePre:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpSkillCDReducePre:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		case xdRolePropSpc.enuXdRoleProp.rpMagicAttack:
			str = UIStringMag.inst.AddState+strSkillDefine.des_effect_impact_type_cn[(int)Prop_Id];
			break;
		}
		return str;
	}
	
	private bool JudegeBabyGet(normalRoleBase tempbaby)
	{
		// Reads is_call from the given character.
		return tempbaby.is_call;
	}
}
