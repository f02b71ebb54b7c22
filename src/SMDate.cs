/*
 * Holds one SM entry; initTable parses s_roles as ";"-separated "real_id:quality" pairs and
 * prop_value as "base,qtt" floats, logging malformed pieces.
 */
using UnityEngine;
using System.Collections.Generic;

public class SMDate {
	public int ID;
	public string Name;
	public string describe;
	
	public string s_roles;
	
	public int prop_id;
	public string prop_value;
	
	public float baseValue;
	public float qttValue;
	
	public List<smRoleCondition> list_condition = new List<smRoleCondition>();
	
	/// <summary>
	/// Appends to list_condition without clearing, so it relies on SMSys.addCfg calling it once per
	/// new ID.
	/// </summary>
	public void initTable(){
		string[] roles = s_roles.Split(';');
		
		int count = roles.Length;
		for(int i=0;i<count;i++){
			string cur = roles[i];
			string[] qua_ = cur.Split(':');
			if(qua_.Length == 2){
				smRoleCondition c = new smRoleCondition();
				c.real_id = System.Convert.ToInt32(qua_[0]);
				c.quality = System.Convert.ToInt32(qua_[1]);
				list_condition.Add(c);
			}else{
				Debug.LogError("宿命条件配置错误" + Name);
			}
		}
		
		
		string[] values = prop_value.Split(',');
		if(values.Length == 2){
			baseValue = System.Convert.ToSingle(values[0]);
			qttValue = System.Convert.ToSingle(values[1]);
		}else{
			Debug.LogError("宿命属性配置错误" + Name);
		}
	}
}

public class smRoleCondition{
	public int real_id;
	public int quality;
}
