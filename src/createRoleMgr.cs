/*
 * Holds character-creation state in a lazily created shared instance: the chosen job and a role
 * name that is read from and written to selRolePack.Ins.avatar_name. initMgr sets up the selection
 * with the fighter job and fills in a random name. judgeName validates whatever name the field
 * holds, and createRoleCommit sends the name and job to gameModule.
 */
using UnityEngine;
using System.Collections.Generic;

//------------检测创建角色------------
public class createRoleMgr
{
    public List<roleBaseData> list_createRole; //列表
	public job_ID curSel;	//当前选择的
	public string[] selRoleFBXName = new string[3];
	public string roleName;
	 
	 public createRoleMgr()
    {
        list_createRole = new List<roleBaseData>();
    }

	private static createRoleMgr _ins = null;
    //--------------------------
    public static createRoleMgr Ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new createRoleMgr();
            }
            return _ins;
        }
    }

	//初始化
	public void initCreateRole()
	{

		roleName = selRolePack.Ins.avatar_name.text;
       
	}

	//设置当前选择的
	public void setCurSelRole(job_ID job)
	{
		curSel = job;
		 selRolePack.Ins.doSelRole(job);
	
	}

	public  void initMgr()
	{
		initCreateRole();
        selRolePack.Ins.initSel();
		selRolePack.Ins.initSelUI (job_ID.JI_fighter);
		// Runs last, so the random name overwrites the name that initCreateRole copied.
		applyRandomName ();
	}

	public void destroyMgr()
	{
        selRolePack.Ins.destroySel();
	}

	public string getRandomName ()
	{
		// Init runs on every call before the two halves are drawn and joined.
		randomName.Init();
		string randomName2 = randomName.GetRandomFirstName();
		string randomName3 = randomName.GetRandomSecondName();
		string randomName1 = randomName2+randomName3;
		return randomName1;
	}

	public void applyRandomName()
	{
        this.roleName = getRandomName();
        selRolePack.Ins.avatar_name.text = this.roleName;
  }

	//检测名称是否合法
	//<0不合法
	public int judgeName ()
	{
		// Reads the field again, so any edits made after applyRandomName are what gets checked.
		this.roleName = selRolePack.Ins.avatar_name.text;
        Debug.Log ("create name: "+roleName);
		// Codes: -2 for more than six characters, -1 for empty or banned, -3 for a character
		// missing from the font, 0 for valid; length is checked first, so a seven-character banned
		// name returns -2.
		int length = roleName.Length;

		//名字不能超过6
		if (length >  6)
		{
			return -2 ;
		}

        if (roleName.Equals(string.Empty))
            return -1;

        if (randomName.CheckBanName(this.roleName))
        {
            Debug.Log("create name have ban words");
            return -1;
        }

        char f;
        if (UIStringMag.inst.CheckStringHasInFont(this.roleName, out f))
        {
        }
        else
        {
            //是字库中没有的字
            return -3;
        }

	    return 0;
	}
	//---------------
	//创建
	public void createRoleCommit()
	{
		// JI_all is never sent; it is replaced with JI_shooter before the request.
		if (this.curSel == job_ID.JI_all)
			curSel = job_ID.JI_shooter;
		//发送给服务器
		gameModule.ask_CreateAvatar (this.roleName, (int)this.curSel);
	}

}
