/*
 * Loads per-job role-creation settings from the role_create_config SQLite table into a lazily
 * created singleton dictionary. Callers then look them up by numeric job id.
 */
using UnityEngine;

using Mono.Data.Sqlite;

using System.Collections.Generic;

public class createRoleConfig
{
	/// <summary>
	/// Keyed by role_job. loadConfig only adds to it and never clears it.
	/// </summary>
	public Dictionary<int, _roleConf> dic_config = new Dictionary<int, _roleConf>();

	// inst
	private static createRoleConfig _ins = null;
	public static createRoleConfig Ins
	{
		get
		{
			if (_ins == null)
			{
				_ins = new createRoleConfig();
			}
			return _ins;
		}
	}

	/// <summary>
	/// Returns null for a job id that has no row.
	/// </summary>
	public _roleConf getConfig(int job)
	{
		if (dic_config.ContainsKey(job))
		{
			return dic_config[job];
		}
		return null;
	}


	/// <summary>
	/// Columns are read by position: 0 is the job id, 1 to 5 are the five strings in declared
	/// order.
	/// </summary>
	public void loadConfig(DbAccess db)
	{
		SqliteDataReader sqReader = db.ReadFullTable("role_create_config");
		while (sqReader.Read())
		{
			_roleConf tmp = new _roleConf();

			tmp.role_job = sqReader.GetInt32(0);
			tmp.fbx = sqReader.GetString(1);
			tmp.wuqiFbx = sqReader.GetString(2);
			tmp.name = sqReader.GetString(3);
			tmp.detail1 = sqReader.GetString(4);
			tmp.detail2 = sqReader.GetString(5);
			
			// A later row with an already loaded job id is ignored, so the first row wins; calling
			// loadConfig again adds only new ids.
			if (dic_config.ContainsKey(tmp.role_job) == false)
			{
				dic_config.Add(tmp.role_job, tmp);
			}
		}
		sqReader.Dispose();
		sqReader.Close();
	}
}

public class _roleConf
{
	public int role_job;
	public string fbx;
	public string wuqiFbx;
	public string name;
	public string detail1;
	public string detail2;
  
	/// <summary>
	/// loadConfig never assigns this, so entries it creates keep the default 0.
	/// </summary>
	public int hero_type;
}
