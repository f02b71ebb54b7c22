/*
 * Shows one friend's attributes and up to four skills in a detail panel and reports close or
 * delete clicks back to its owner. Value setters write formatted numbers into labels, and
 * SetSkill1 to SetSkill4 set icons and keep the skill data. Start attaches click components to the
 * close, delete and skill buttons; those components call back CallFunc and CallSkillFunc with
 * their ids. CallFunc hides the panel and reports through the stored CallInfoPanel delegate.
 * CallSkillFunc swaps the one skill description shown under UISkillGrid.
 */
using UnityEngine;

public class UIFriendInfoMag : MonoBehaviour 
{
	public GameObject FriendInfoPanel;
	
	public UISlicedSprite Type;
	public UILabel Name;
	public UILabel Level;
	public UILabel HP;
	public UILabel ATK;
	public UILabel DEF;
	public UILabel ADF;
	public UILabel STR;
	public UILabel INT;
	public UILabel AGL;
	public UILabel VIT;
	public UILabel ATKSpeed;
	public UILabel MoveSpeed;
	public UILabel HPReflesh;
	public UILabel VoidRate;
	public UILabel CriticalRate;
	public UILabel Critical;
	public UILabel DEFPenetration;
	public UILabel ADFPenetration;
	
	public UISprite Skill1;
	public UISprite Skill2;
	public UISprite Skill3;
	public UISprite Skill4;
	
	public GameObject SkillButton1;
	public GameObject SkillButton2;
	public GameObject SkillButton3;
	public GameObject SkillButton4;
	
	public GameObject SkillChooseShow1;
	public GameObject SkillChooseShow2;
	public GameObject SkillChooseShow3;
	public GameObject SkillChooseShow4;
	
	public GameObject SkillDescPreb;
	
	public GameObject UISkillGrid;
	
	public GameObject CloseButton;
	public GameObject DeleteButton;
	
	/// <summary>
	/// Holds at most one description instance; each skill click destroys the previous one before
	/// creating its own.
	/// </summary>
	private GameObject CurrentSkillInfo;
	
	private CallInfoPanel Callback;
	
	/// <summary>
	/// Each stays null until the matching SetSkill call, and CallSkillFunc reads its lvl, so a slot
	/// needs its SetSkill before its button is clicked.
	/// </summary>
	private skillData SkillData1 = null;
	private skillData SkillData2 = null;
	private skillData SkillData3 = null;
	private skillData SkillData4 = null;
	// Use this for initialization
	void Start () 
	{
		// Close gets id 1 and delete gets id 2; the skill buttons get ids 1 to 4 matching their
		// slots.
		btFriendInfo InfoEvent = this.CloseButton.AddComponent<btFriendInfo>();
		InfoEvent.nClickId = 1;
		InfoEvent.FriendInfoMagLogic = this;
		
		btFriendInfo DanEvent = this.DeleteButton.AddComponent<btFriendInfo>();
		DanEvent.nClickId = 2;
		DanEvent.FriendInfoMagLogic = this;
		
		btSkillEvent SkillEvent1 = SkillButton1.AddComponent<btSkillEvent>();
		SkillEvent1.nClickId = 1;
		SkillEvent1.FriendInfoMagLogic = this;
		
		btSkillEvent SkillEvent2 = SkillButton2.AddComponent<btSkillEvent>();
		SkillEvent2.nClickId = 2;
		SkillEvent2.FriendInfoMagLogic = this;
		
		btSkillEvent SkillEvent3 = SkillButton3.AddComponent<btSkillEvent>();
		SkillEvent3.nClickId = 3;
		SkillEvent3.FriendInfoMagLogic = this;
		
		btSkillEvent SkillEvent4 = SkillButton4.AddComponent<btSkillEvent>();
		SkillEvent4.nClickId = 4;
		SkillEvent4.FriendInfoMagLogic = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// CallFunc invokes this delegate without a null check, so it must be set before any close or
	/// delete click.
	/// </summary>
	public void SetButtonCallBack(CallInfoPanel CallbackInfo)
	{
		this.Callback = CallbackInfo;
	}
	
	/// <summary>
	/// The panel hides first. Id 1, from the close button, reports true; any other id, including 2
	/// from the delete button, reports false.
	/// </summary>
	public void CallFunc(int nClickId)
	{
		this.FriendInfoPanel.SetActive(false);
		if(nClickId == 1)
		{
			this.Callback(true);
		}
		else
		{
			this.Callback(false);
		}
	}
	
	/// <summary>
	/// Ids outside 1 to 4 only play the sound. Each valid id rebuilds the description from its own
	/// skill data and lights only its own choose marker.
	/// </summary>
	public void CallSkillFunc(int nClickId)
	{
		SoundMag.Ins.Play("DUI9",false,PlayType.PT_Effect);
		
		if(nClickId == 1)
		{
			if(CurrentSkillInfo != null)
			{
				// Destroy takes effect at the end of the frame, so the old instance is detached
				// and deactivated first. This keeps it out of UISkillGrid while the new one is
				// added in the same frame.
				CurrentSkillInfo.transform.parent = null;
				CurrentSkillInfo.SetActive(false);
				Destroy(CurrentSkillInfo);
			}
			
			CurrentSkillInfo = Instantiate(SkillDescPreb) as GameObject;
			CurrentSkillInfo.transform.parent = this.UISkillGrid.transform;
			// Assigning a parent keeps the world transform, so local position and scale are reset
			// to sit at the grid origin at unit size.
			CurrentSkillInfo.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			CurrentSkillInfo.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			
			CurrentSkillInfo.GetComponent<UISkillInfoMag>().SetSkillName(SkillData1);
			CurrentSkillInfo.GetComponent<UISkillInfoMag>().SetSkillLevel(SkillData1.lvl);
			CurrentSkillInfo.SetActive(true);
			
			// Exactly one marker is left active: the one for the clicked slot.
			SkillChooseShow1.SetActive(true);
			SkillChooseShow2.SetActive(false);
			SkillChooseShow3.SetActive(false);
			SkillChooseShow4.SetActive(false);
		}
		
		if(nClickId == 2)
		{
			if(CurrentSkillInfo != null)
			{
				CurrentSkillInfo.transform.parent = null;
				CurrentSkillInfo.SetActive(false);
				Destroy(CurrentSkillInfo);
			}
			
			CurrentSkillInfo = Instantiate(SkillDescPreb) as GameObject;
			CurrentSkillInfo.transform.parent = this.UISkillGrid.transform;
			CurrentSkillInfo.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			CurrentSkillInfo.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			
			CurrentSkillInfo.GetComponent<UISkillInfoMag>().SetSkillName(SkillData2);
			CurrentSkillInfo.GetComponent<UISkillInfoMag>().SetSkillLevel(SkillData2.lvl);
			CurrentSkillInfo.SetActive(true);
			
			SkillChooseShow1.SetActive(false);
			SkillChooseShow2.SetActive(true);
			SkillChooseShow3.SetActive(false);
			SkillChooseShow4.SetActive(false);
		}
		
		if(nClickId == 3)
		{
			if(CurrentSkillInfo != null)
			{
				CurrentSkillInfo.transform.parent = null;
				CurrentSkillInfo.SetActive(false);
				Destroy(CurrentSkillInfo);
			}
			
			CurrentSkillInfo = Instantiate(SkillDescPreb) as GameObject;
			CurrentSkillInfo.transform.parent = this.UISkillGrid.transform;
			CurrentSkillInfo.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			CurrentSkillInfo.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			
			CurrentSkillInfo.GetComponent<UISkillInfoMag>().SetSkillName(SkillData3);
			CurrentSkillInfo.GetComponent<UISkillInfoMag>().SetSkillLevel(SkillData3.lvl);
			CurrentSkillInfo.SetActive(true);
			
			SkillChooseShow1.SetActive(false);
			SkillChooseShow2.SetActive(false);
			SkillChooseShow3.SetActive(true);
			SkillChooseShow4.SetActive(false);
		}
		
		if(nClickId == 4)
		{
			if(CurrentSkillInfo != null)
			{
				CurrentSkillInfo.transform.parent = null;
				CurrentSkillInfo.SetActive(false);
				Destroy(CurrentSkillInfo);
			}
			
			CurrentSkillInfo = Instantiate(SkillDescPreb) as GameObject;
			CurrentSkillInfo.transform.parent = this.UISkillGrid.transform;
			CurrentSkillInfo.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			CurrentSkillInfo.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			
			CurrentSkillInfo.GetComponent<UISkillInfoMag>().SetSkillName(SkillData4);
			CurrentSkillInfo.GetComponent<UISkillInfoMag>().SetSkillLevel(SkillData4.lvl);
			CurrentSkillInfo.SetActive(true);
			
			SkillChooseShow1.SetActive(false);
			SkillChooseShow2.SetActive(false);
			SkillChooseShow3.SetActive(false);
			SkillChooseShow4.SetActive(true);
		}
	}
	
	/// <summary>
	/// Types 1, 2 and 3 pick the strength, agility and intelligence icons. Any other value leaves
	/// the previous sprite in place.
	/// </summary>
	public void SetFriendType(int HeroType)
	{
		switch(HeroType)
		{
		case 1:
			Type.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Inventory");
			Type.spriteName = "UI_Icon_Character_Str";
			break;
		case 2:
			Type.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Inventory");
			Type.spriteName = "UI_Icon_Character_Agi";
			break;
		case 3:
			Type.atlas = lgAtlasMag.inst.GetThisAtlas("UI_Icon_Inventory");
			Type.spriteName = "UI_Icon_Character_Int";
			break;
		}
	}
	
	public void SetFriendName(string sName)
	{
		Name.text = sName;
	}	
	
	public void SetFriendLevel(int nLevel)
	{
		// Written as a bare number, with no prefix.
		Level.text = nLevel.ToString();
	}
	
	public void SetFriendHP(float fHP)
	{
		HP.text = fHP.ToString();
	}
	
	public void SetFriendATK(float fATK)
	{
		ATK.text = fATK.ToString();
	}
	
	public void SetFriendDEF(float fDEF)
	{
		DEF.text = fDEF.ToString();
	}
	
	public void SetFriendADF(float fADF)
	{
		ADF.text = fADF.ToString();
	}
	
	public void SetFriendSTR(float fSTR)
	{
		STR.text = fSTR.ToString();
	}
	
	public void SetFriendINT(float fINT)
	{
		INT.text = fINT.ToString();
	}
	
	public void SetFriendAGL(float fAGL)
	{
		AGL.text = fAGL.ToString();
	}
	
	public void SetFriendVIT(float fVIT)
	{
		VIT.text = fVIT.ToString();
	}
	
	public void SetFriendATKSpeed(float fATKSPeed)
	{
		ATKSpeed.text = fATKSPeed.ToString();
	}
	
	public void SetFriendMoveSpeed(float fMoveSpeed)
	{
		MoveSpeed.text = fMoveSpeed.ToString();
	}
	
	public void SetFriendHPReflesh(float fHPReflesh)
	{
		// Adds a per-second suffix to the default float text, e.g. 12.5 becomes "12.5/秒".
		HPReflesh.text = fHPReflesh.ToString() + @"/秒";
	}
	
	public void SetFriendVoidRate(float fVoidRate)
	{
		// The value is not scaled before the percent sign is added: 0.05 shows as "0.05%" and 12.3
		// as "12.30%". The other rate setters below use the same format.
		VoidRate.text = fVoidRate.ToString(@"F2") + @"%";
	}
	
	public void SetFriendCriticalRate(float fCriticalRate)
	{
		CriticalRate.text = fCriticalRate.ToString(@"F2") + @"%";
	}
	
	public void SetFriendCritical(float fCritical)
	{
		Critical.text = fCritical.ToString("F2") + @"%";
	}
	
	public void SetFriendDEFPenetration(float fDEFPenetration)
	{
		DEFPenetration.text = fDEFPenetration.ToString(@"F2") + @"%";
	}
	
	public void SetFriendADFPenetration(float fADFPenetration)
	{
		ADFPenetration.text = fADFPenetration.ToString(@"F2") + @"%";
	}
	
	/// <summary>
	/// SkData must be non-null. Its icon replaces the slot sprite, and it is kept so CallSkillFunc
	/// can show its name and level.
	/// </summary>
	public void SetSkill1(skillData SkData)
	{
		Skill1.atlas = lgAtlasMag.inst.GetThisAtlas(SkData.icon_atlas);
		Skill1.spriteName = SkData.icon_spriteName;
		
		SkillData1 = SkData;
	}
	
	public void SetSkill2(skillData SkData)
	{
		Skill2.atlas = lgAtlasMag.inst.GetThisAtlas(SkData.icon_atlas);
		Skill2.spriteName = SkData.icon_spriteName;
		
		SkillData2 = SkData;
	}
	
	public void SetSkill3(skillData SkData)
	{
		Skill3.atlas = lgAtlasMag.inst.GetThisAtlas(SkData.icon_atlas);
		Skill3.spriteName = SkData.icon_spriteName;
		
		SkillData3 = SkData;	
	}
	
	public void SetSkill4(skillData SkData)
	{
		Skill4.atlas = lgAtlasMag.inst.GetThisAtlas(SkData.icon_atlas);
		Skill4.spriteName = SkData.icon_spriteName;
		
		SkillData4 = SkData;
	}
	
	/// <summary>
	/// Only toggles the delete button; its click component is attached in Start regardless of
	/// whether it is shown.
	/// </summary>
	public void SetShowDeleteButton(bool bIsShow)
	{
		if(bIsShow)
		{
			DeleteButton.SetActive(true);
		}
		else
		{
			DeleteButton.SetActive(false);
		}
	}
}
