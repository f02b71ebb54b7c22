// A battle role of the job whose model the avatar choice showed and dropped before the first battle
// (selRolePack.createModel: the model made from the role bundle, then sent DestroySelf).
using UnityEngine;
using Xunit;

public partial class BattleTests
{
	[Fact]
	public void A_role_walks_once_the_avatar_choices_model_of_its_job_is_gone()
	{
		OpenBattleScene();
		string fbx = helpFunction.createRole(3, 0, 10).prop.fbxName;
		GameObject model = resourceBundleMgr.myInst.createObjectFromAssetBundle("/ResourcesBundles/Role/", fbx, false);
		// the model's part that carries its role logic, as the editor set it (player/Scene.cs, Models)
		model.transform.Find("lbi").gameObject.AddComponent<xdBaseRoleLogic>();
		GameObject shown = (GameObject)Object.Instantiate(model);
		shown.transform.Find("lbi").SendMessage("DestroySelf");
		xdBaseRoleLogic walker = AttackerAndTarget(3, 1)[0];
		Vector3 from = walker.footMan.transform.position;

		walker.setActionMove(new Vector3(20f, 0f, 20f));
		TestKit.RunUntil(() => Vector3.Distance(walker.footMan.transform.position, from) > 1f, 300, false);

		Assert.True(Vector3.Distance(walker.footMan.transform.position, from) > 1f);
	}
}
