/*
 * Pools pick-up items loaded from Resources under "role/dropItem/" and parents them all under one
 * "DropItemDir" object. Before loading a new instance, it reuses an idle instance with the same
 * module name. Only the item whose refreshId is 1 runs the Update loop, which checks up to three
 * items per frame in turn. A checked item that is in use looks for an eligible role within testR;
 * when it finds one, it frees itself, closes its effect, fires its skill at that role and plays
 * the pick-up effect. OnDestroy removes the item and renumbers the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdDropItemLogic : MonoBehaviour {

    /// <summary>
    /// Null until the first spawn and set back to null when the last item is destroyed; the next
    /// spawn then also resets runningRefreshId. tolDropItemDir is kept across that reset.
    /// </summary>
    static List<xdDropItemLogic> dropItemList;
    static GameObject tolDropItemDir;

    public int itemCanGiveUpSort = 0;   // 0 ---- 给我方部队, 1---- 给敌方部队, 2---- 给不区分部队(怪物会吃), 3---- 只有玩家能吃
    [HideInInspector]
    public int refreshId = 0;
    [HideInInspector]
    public int used = 0;
    public int skillId = 0;
    public GameObject itemFx;
    public GameObject getItemFx;
    [HideInInspector]
    public xdMapZoneSpc.xdFx itemFxFx = null;
    [HideInInspector]
    public xdSkillBase dropSkill = null;

    public string dropUpSkillName = "";
    public float testR = 3.0f;
    public float itemSize = 1.0f;

    [HideInInspector]
    public string moduleName = "";

    static int runningRefreshId = 0;
    /// <summary>
    /// The prefab must carry xdDropItemLogic; if Resources.Load finds nothing, Instantiate throws.
    /// </summary>
    public static xdDropItemLogic appleDropItemObject(string _moduleName, Vector3 pos)
    {
        if (dropItemList == null)
        {
            dropItemList = new List<xdDropItemLogic>(0);
            runningRefreshId = 0;
            if (tolDropItemDir == null)
            {
                tolDropItemDir = new GameObject("DropItemDir");
                tolDropItemDir.transform.localPosition = Vector3.zero;
                tolDropItemDir.transform.localRotation = Quaternion.identity;
            }
        }

        xdDropItemLogic retLg = null;
        xdDropItemLogic scanItemLg;
        GameObject tempGameObj;

        for (int i = 0; i < dropItemList.Count; i++)
        {
            scanItemLg = dropItemList[i];
            if (scanItemLg.used <= 0 && scanItemLg.moduleName == _moduleName)
            {
                retLg = scanItemLg;
                break;
            }
        }
        if (retLg == null)
        {
            tempGameObj = (GameObject)Resources.Load("role/dropItem/" + _moduleName, typeof(GameObject));
            retLg = ((GameObject)GameObject.Instantiate(tempGameObj)).GetComponent<xdDropItemLogic>();
            retLg.transform.parent = tolDropItemDir.transform;
            dropItemList.Add(retLg);
            // A new item is last in the list, so its id is its position plus one, which keeps ids
            // equal to position + 1.
            retLg.refreshId = dropItemList.Count;
            retLg.moduleName = _moduleName;
        }

        if (retLg != null)
        {
            retLg.gameObject.transform.localPosition = pos;
            retLg.gameObject.transform.localRotation = Quaternion.identity;
            retLg.apply();
        }
        return retLg;
    }


    /// <summary>
    /// Points the drop skill at the role that picked the item up and fires it, then calls the
    /// virtual onDropUp hook that subclasses can override.
    /// </summary>
    public void onDropUpInner(xdBaseRoleLogic dropUpLg)
    {
        if (dropSkill != null)
        {
            dropSkill.mSkillTargetLg = dropUpLg;
            dropSkill.skillShoot();
        }
        onDropUp();
    }
    public virtual void onDropUp()
    {

    }


    /// <summary>
    /// Marks the item in use. It looks up dropUpSkillName among the main player's skills; if that
    /// is missing, it builds a skill from skillId with the quality and level of the player's first
    /// skill, so mSkillList[0] must exist. With no main player, dropSkill stays null.
    /// </summary>
    public void apply()
    {
        used = 1;
		dropSkill = null;
		if ( xdBaseRoleLogic.mainPlayer) {
			dropSkill = xdBaseRoleLogic.mainPlayer.getModuleNameInAllSkill(dropUpSkillName);
			if (dropSkill == null) {
				// 伪造一个技能出来
				xdSkillBase refreshSkill = xdBaseRoleLogic.mainPlayer.mSkillList [0];
				dropSkill = xdSkillBase.gCreateDynamicWenZhangSkill (xdBaseRoleLogic.mainPlayer, skillId, refreshSkill.skTpl.quality, refreshSkill.skTpl.lvl);
			}
		}
        if (itemFx != null)
        {
            itemFxFx = xdMapZoneSpc.xdFx.applyFx(itemFx.name, null, null, this.transform.position, new Vector3(itemSize, itemSize, itemSize), Quaternion.identity, true, 1);
            // -1 makes the item effect loop until the effect is closed at pick-up.
            itemFxFx.setLoopPlay(-1);
        }
    }
    public void OnDestroy()
    {
        itemFxFx = null;
        dropSkill = null;
        if (dropItemList != null)
        {
            xdDropItemLogic scanItemLg;
            for (int i = 0; i < dropItemList.Count; i++)
            {
                scanItemLg = dropItemList[i];
                if (scanItemLg == this)
                {
                    dropItemList.Remove(scanItemLg);
                    break;
                }
            }
            // Renumbers to 1..Count after the removal, so the round-robin in Update never waits on
            // an id that no longer exists.
            for (int i = 0; i < dropItemList.Count; i++)
            {
                dropItemList[i].refreshId = i + 1;
            }
            if (dropItemList.Count < 1)
            {
                dropItemList = null;
            }
        }
    }

    public void updateProcess()
    {
        // Roles that are dead, recycled or real builds are skipped. Values of itemCanGiveUpSort
        // other than 0, 1 and 3 apply no camp filter.
        List<xdMapZoneSpc.zoneObjectTyp> ls = sceneZoneManager.inst.zoneRBObjList;
        xdMapZoneSpc.zoneObjectTyp scanTyp;
        xdBaseRoleLogic scanRoleLg;

        for (int i = 0; i < ls.Count; i++)
        {
            scanTyp = ls[i];
            scanRoleLg = (xdBaseRoleLogic)scanTyp.ftLg;
            if (scanRoleLg == null || scanRoleLg.isRoleDead() || scanRoleLg.mRecycleFlag || scanRoleLg.isRealBuild())
            {
                continue;
            }
            if (itemCanGiveUpSort == 0)
            {
                if (scanRoleLg.checkTargetRelative(xdBaseRoleLogic.mainPlayer) != xdRolePropSpc.enuXdCampState.alliance)
                {
                    continue;
                }
            }
            else if (itemCanGiveUpSort == 1)
            {
                if (scanRoleLg.checkTargetRelative(xdBaseRoleLogic.mainPlayer) != xdRolePropSpc.enuXdCampState.against)
                {
                    continue;
                }
            }
            else if (itemCanGiveUpSort == 3)
            {
                if (scanRoleLg != xdBaseRoleLogic.playerMainPlayer)
                {
                    continue;
                }
            }
            // Only the first role in range picks the item up, because the loop breaks after it.
            if (xdSkillBase.isInCycle(scanRoleLg, this.transform.position, testR))
            {
                // The item stays where it is but becomes idle, so appleDropItemObject can reuse
                // it.
                used = 0;
                if (itemFxFx != null)
                {
                    itemFxFx.closeFxInner();
                }
                itemFxFx = null;
                onDropUpInner(scanRoleLg);

                if (getItemFx != null)
                {
                    xdMapZoneSpc.xdFx getFx = xdMapZoneSpc.xdFx.applyFx(getItemFx.name, null, null, this.transform.position, new Vector3(itemSize, itemSize, itemSize), Quaternion.identity, true, 1);
                    getFx = null;
                }
                break;
            }
        }
    }
    void Update()
    {
        // Only the item with id 1 drives the schedule, so the loop runs once per frame for the
        // whole pool.
        if (refreshId != 1)
        {
            return;
        }
        int j, k;
        xdDropItemLogic scanItemLg;
        // Up to three ids are checked per frame. For example, with five items, one frame checks
        // ids 1, 2 and 3, and the next checks 4, 5 and 1.
        for (k = 0; k < 3; k++)
        {
            if (k >= dropItemList.Count)
            {
                break;
            }
            runningRefreshId++;
            // Wrap back to id 1 after the last id. Ids stay 1..Count because they are renumbered
            // whenever an item is destroyed.
            if (runningRefreshId > dropItemList.Count)
            {
                runningRefreshId = 1;
            }
            for (j = 0; j < dropItemList.Count; j++)
            {
                scanItemLg = dropItemList[j];
                if (scanItemLg.refreshId == runningRefreshId)
                {
                    if (scanItemLg.used > 0)
                    {
                        scanItemLg.updateProcess();
                        break;
                    }
                    else
                    {
                        // For an idle item that is not last in the list, the cursor moves one id
                        // further. Because ids equal position + 1, the inner loop then checks the
                        // next item in the same pass.
                        if (j < dropItemList.Count - 1)
                        {
                            // 本次不管，跳到下一个
                            runningRefreshId++;
                            if (runningRefreshId > dropItemList.Count)
                            {
                                runningRefreshId = 1;
                            }
                        }
                    }
                }
            }
        }
    }
    void Start()
    {
    }
}
