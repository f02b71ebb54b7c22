/// <summary>
/// Class of a role (hero_career, createRoleConfig role_job). The values index hero_type_spirite:
/// Str, Int, Arc, Ass, Def, Sup.
/// </summary>
public enum job_ID
{
	JI_none = 0,
	JI_fighter = 1,		//力量
	JI_wizard = 2,		//智力
	JI_shooter = 3,		//弓手
	JI_cike = 4,		//刺客
	JI_huwei = 5,		//护卫
	JI_fuzhu = 6,		//辅助
	JI_all = 7,
}
