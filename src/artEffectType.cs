/// <summary>
/// Look a buffer gives its role (xdBufferArtEffect.artType, set on the effect's prefab).
/// </summary>
public enum artEffectType
{
	aet_change_material_tex,		//换贴图
	aet_change_material_color,		//换颜色
	aet_play_fx,					//播放特效
	aet_play_fx_nobind,				//播放不绑定的特效
	aet_play_model_anim,			//播放模型动画
	aet_role_scale,					//角色缩放
}
