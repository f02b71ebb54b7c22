/*
 * Lazily created singleton that builds skill objects, either as a new instance of a generic type
 * or as an xdSkillBase component added to a given GameObject.
 */
using UnityEngine;

/**
 * 技能构建器
 */
public class xdSkillBuilder{
	
	public static xdSkillBuilder Inst = null;
	public static xdSkillBuilder inst{
		get{ if( Inst == null ){ Inst = new xdSkillBuilder(); }
			return Inst;
		}
	}
	public void destroySelf(){
		Inst = null;
	}
	
	/**
	 * 构建一个技能对象
	 */
	public T applyXdSkill<T>() where  T : new(){
		T mine;
		mine = default(T);
		// Value types make default(T) non-null and come back as their default. Reference types get
		// a new T().
		if( mine != null ){
			mine = default(T);
		}else{
			mine = new T();
		}
		return mine;
	}
	
	/**
	 * 给挂载技能的物体applyXdSkill
	 */
	public void applyXdSkill<T>(GameObject host) where T : xdSkillBase{
		host.AddComponent<T>();
	}
	
}// class xdSkillBuilder
