/*
 * Moves a hero card in a straight line over time seconds, starting once Init is called. A card
 * marked for removal rises 0.5 units and fades out, then decrements CampGrid.Ins.count and is
 * destroyed. Any other card moves to PosParent, plays the join effect, is reparented with zero
 * local position, and removes only this component.
 */
using UnityEngine;

//英雄阵型线性移动
public class LineTween : MonoBehaviour
{
	public Transform PosParent;
	public Vector3 startPos;
	public Vector3 endPos;
	public float time;

	private bool isbegin;
	private float totaltime;
	private bool isDestroy;

	public void Init(bool isdestroy)
	{
		startPos = gameObject.transform.position;
		isDestroy = isdestroy;
		if (isDestroy)
			endPos = startPos + new Vector3(0, 0.5f, 0);//需要消除的卡牌往上移动0.5米
		else
			endPos = PosParent.position;//需要移动的卡牌移动到初始位置。
		totaltime = 0;
		isbegin = true;
	}

	void Update()
	{
		if (isbegin)
		{
			totaltime += Time.deltaTime;
			// Example: with time 0.5, after 0.25 s percent is 0.5, so the card is halfway along
			// and, when fading, at alpha 0.5.
			float percent = totaltime / time;
			if (percent < 1)
			{
				gameObject.transform.position = (1 - percent) * startPos + percent * endPos;
				if (isDestroy)
				{
					//上移过程中消失。
					AlphaReduce(percent);
				}
			}
			else
			{
				int posid = gameObject.GetComponent<lgHeroCardMag>().Posid;
				isbegin = false;
				if (isDestroy)
				{
					Debug.Log("Com[plete:" + posid + " ---Des");
					//最终销毁
					CampGrid.Ins.count--;
					Destroy(gameObject);
				}
				else
				{
					Debug.Log("Com[plete:" + posid + " ---sucess");
					GameObject eff = Instantiate(CampGrid.Ins.effect) as GameObject;
					eff.transform.parent = gameObject.transform.FindChild("AE_JoinTeam");
					eff.transform.localPosition = new Vector3(0, 0, 0);
					eff.transform.localScale = Vector3.one;
					eff.GetComponent<ParticleSystem>().Simulate(0f);
					eff.GetComponent<ParticleSystem>().Play();
					lgHeroCardMag card = gameObject.GetComponent<lgHeroCardMag>();
					// Snaps into the slot, because the last frame of the lerp does not reach
					// endPos exactly.
					gameObject.transform.parent = PosParent;
					gameObject.transform.localPosition = Vector3.zero;
					card.SetIsDownCamp(true);
					// Removes this component, not the card's GameObject.
					DestroyObject(this);
				}
			}
		}
	}

	// 透明
	void AlphaReduce(float f)
	{
		UISprite[] uisprite = gameObject.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < uisprite.Length; i++)
		{
			Color color = uisprite[i].color;
			color.a = 1 - f;
			uisprite[i].color = color;
		}
		UILabel[] uilabel = gameObject.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < uilabel.Length; i++)
		{
			Color color = uilabel[i].color;
			color.a = 1 - f;
			uilabel[i].color = color;
		}
	}
}
