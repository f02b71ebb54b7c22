/*
 * Displays a required level and switches between an indicator object for a met requirement and one
 * for an unmet requirement.
 */
using UnityEngine;

public class qualityUpLvlNeed : MonoBehaviour {

    public UILabel lvl_need;
    public UILabel lvl_cur;

    public GameObject is_meet;
    public GameObject no_meet;

    void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}

    public void setLvlNeed(int need)
    {
        lvl_need.text = need.ToString();
    }

    /// <summary>
    /// Exactly one of is_meet and no_meet is left active.
    /// </summary>
    public void setMeet(bool m)
    {
        if (m)
        {
            is_meet.SetActive(true);
            no_meet.SetActive(false);
        }
        else
        {
            is_meet.SetActive(false);
            no_meet.SetActive(true);
        }
    }
}
