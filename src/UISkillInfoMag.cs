/*
 * Fills a skill tooltip with a name, a level and a description. Tags in the description, separated
 * by '@', are replaced with values from skillData, and a cooldown line is added when coldTime is
 * non-zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISkillInfoMag : MonoBehaviour 
{
  public UILabel SkillName;
  public UILabel SkillLevel;
  public UILabel SkillDesc;
  public int nLen = 15;
  // Use this for initialization
  void Start () {
	
  }
  
  // Update is called once per frame
  void Update () {
	
  }

  /// <summary>
  /// Also builds the description: tags are expanded first, then the cooldown suffix is appended.
  /// </summary>
  public void SetSkillName(skillData SkData )
  {
    SkillName.text = SkData.name;
    SkillDesc.text = FormatSkillDesc(SkData, SkillDesAddData(SkData));
  }

  public void SetSkillLevel(int nLevel)
  {
    SkillLevel.text = "Lv." + nLevel.ToString();
  }


  /// <summary>
  /// Picks the current, next-level or next-quality value of the field named strValue; any other
  /// type gives 0.
  /// </summary>
  private float getSkillDesValue(skillData ShowThisSkill, E_UiSkillGetDataType_ Type, string strValue)
  {
    float SkillValue = 0;
    if (Type == E_UiSkillGetDataType_.NowSkillData)
    {

      //现有技能数据
      SkillValue = ShowThisSkill.getCurValue(strValue);

    }
    else if (Type == E_UiSkillGetDataType_.NextLvlSkillData)
    {

      //一级技能数据
      SkillValue = ShowThisSkill.getNextLvlValue(strValue);
      
    }
    else if (Type == E_UiSkillGetDataType_.NextQualitySkillData)
    {

      //进阶技能数据
      SkillValue = ShowThisSkill.getNextQualityValue(strValue);
    }



    return SkillValue;
  }

  /// <summary>
  /// 替换技能描述中“<技能效果> or  <技能数值字段>”
  /// </summary>
  private string SkillDesAddData(skillData SkData)
  {

    // The description is split on '@', and segments wrapped in < > are tags. For example, 'Deals
    // @<DamagePer>@% more' with a value of 0.5 becomes 'Deals 50% more'. Other segments are copied
    // unchanged, and empty segments from adjacent '@' are skipped.
    string OriginalDes = SkData.describe;
    string[] tmpSplitDescString = OriginalDes.Split(new char[] { '@' });
    string strFinalDes = string.Empty;



    string TmpTagString;
    bool bDealZeroValue = false;
    float fZeroTagValue = 0;
    int nAddValueDisplayStart = 0;

    for (int i = 0; i < tmpSplitDescString.Length; i++)
    {

      TmpTagString = tmpSplitDescString[i];



      if (TmpTagString.StartsWith("<") &&
          TmpTagString.EndsWith(">"))
      {

        //此时描述标签的值
        TmpTagString = TmpTagString.Remove(TmpTagString.Length - 1, 1);
        TmpTagString = TmpTagString.Remove(0, 1);

        // The tag's current value, cast to int, indexes the name tables; a tag containing both
        // words appends both names.
        if (TmpTagString.Contains("effecttype") || TmpTagString.Contains("impacttype"))
        {

          string EfTypeAndImStr = string.Empty;
          int nIndex = (int)getSkillDesValue(SkData, E_UiSkillGetDataType_.NowSkillData, TmpTagString);
          if (TmpTagString.Contains("effecttype"))
          {

            EfTypeAndImStr += strSkillDefine.des_shengXiaoType_cn[nIndex];

          }
          if (TmpTagString.Contains("impacttype"))
          {


            EfTypeAndImStr += strSkillDefine.des_effect_impact_type_cn[nIndex];

          }

          strFinalDes += EfTypeAndImStr;

          continue;
        }
        else if (TmpTagString.Contains("DamagePer"))
        {
          string strDp = string.Empty;
          float fdp = getSkillDesValue(SkData, E_UiSkillGetDataType_.NowSkillData, TmpTagString);
          fdp = fdp * 100;
          strDp += fdp.ToString();
          strFinalDes += strDp;
          continue;
        }
        else if (TmpTagString.Contains("ZeroHideStart"))
        {
          // Remembers where the hideable section starts. At ZeroHideEnd, the text from here is cut
          // if the last plain value tag inside was 0 or less, e.g. a bonus of 0 removes the whole
          // bonus phrase.
          nAddValueDisplayStart = strFinalDes.Length;
          fZeroTagValue = 0;
          bDealZeroValue = true;
          continue;
        }
        else if (TmpTagString.Contains("ZeroHideEnd"))
        {
          if (fZeroTagValue <= 0)
          {
            strFinalDes = strFinalDes.Remove(nAddValueDisplayStart);
          }
          bDealZeroValue = false;
          continue;
        }
        else
        {

          float TmpTagValue = getSkillDesValue(SkData, E_UiSkillGetDataType_.NowSkillData, TmpTagString);
          if (bDealZeroValue)
          {
            // Only plain value tags update fZeroTagValue, so a section with no such tag keeps 0
            // and is removed.
            fZeroTagValue = TmpTagValue;

          }
          strFinalDes += TmpTagValue.ToString();
          continue;
        }
      }
      else if (TmpTagString == string.Empty)
      {
        continue;
      }

      //排除让策划改掉 伤害字段，需要策划自行添加值
      if (TmpTagString == "伤害")
      {
        continue;
      }

      //不需要替换的字段
      strFinalDes += TmpTagString;
      continue;









    }

    return strFinalDes;

  }

  /// <summary>
  /// 格式化技能描述
  /// </summary>
  private string FormatSkillDesc(skillData SkData, string Desc)
  {


    string tmpSkillDescString = string.Empty;
    string strRetFormatSkillDesc = string.Empty;


    //格式化技能描述
    if (SkData.coldTime == 0)
    {
      strRetFormatSkillDesc = Desc;
    }
    else
    {
      // A non-zero coldTime adds a blank line, four NGUI color-closing tags and the cooldown text,
      // e.g. coldTime 8 gives the cooldown label, ' 8' and UI_Skill_miao.
      strRetFormatSkillDesc = Desc + "\n\r\n" 
                                   +"[-][-][-][-]" +UIStringMag.inst.UI_Skill_cooldown +" " +SkData.coldTime.ToString() +UIStringMag.inst.UI_Skill_miao;
    }

  

    return strRetFormatSkillDesc;
  }
}
