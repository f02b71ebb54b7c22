/*
 * Plays a star reveal. ShowStarsAnima caps the count at 3, plays the background animation and
 * creates hidden star copies under the root set for that count. Update waits BGAnimaTime, then
 * reveals one star every OneStarTime through CheckNeedStarPlayer, and calls CallClose after the
 * last star. ClearShowUi destroys the stars that were created.
 */
using UnityEngine;
using System.Collections.Generic;

public class lgStarAnimaMag : MonoBehaviour
{
    public GameObject[] OneStarRoot;
    public GameObject[] TwoStarRoot;
    public GameObject[] ThreeStarRoot;
    public GameObject[] FourStarRoot;
    public GameObject[] FiveStarRoot;

    public Animation BGAnima;
    public GameObject StarAnimaItem;

    public float BGAnimaTime = 1;
    public float OneStarTime = 1;

    private bool ShowStarsUIAnima = false;
    private float useBGAnimaTime = 0;
    private float useOneStarTime = 0;
    /// <summary>
    /// -1 means no star has been shown yet; CheckNeedStarPlayer moves it to 0 on its first call.
    /// </summary>
    private int NowPlayStarId = -1;
    private int NeedPlayStarNum = -1;

    public EndStarAnima CallClose = null;
    private List<GameObject> StarsObj = new List<GameObject>();

    public void ShowStarsAnima(int starts)
    {
        // A count of 0 or less creates no stars, and the reveal ends with CallClose as soon as the
        // background time runs out.
        if (starts > 3)
            starts = 3;
        ShowStarsUIAnima = true;
        NowPlayStarId = -1;
        NeedPlayStarNum = starts;
        PlayBgAnima();
        useBGAnimaTime = BGAnimaTime;
        CreateStars(false);
    }

    void PlayBgAnima()
    {
        if (BGAnima != null)
        {
            BGAnima.Play();
        }
    }

    void Update()
    {
        if (ShowStarsUIAnima)
        {
            if (useBGAnimaTime > 0)
            {
                useBGAnimaTime -= Time.deltaTime;
                if (useBGAnimaTime <= 0)
                {
                    CheckNeedStarPlayer();
                }
            }
            else
            {
                // This branch only runs after the background countdown has gone to zero or below;
                // each star then restarts useOneStarTime.
                useOneStarTime -= Time.deltaTime;
                if (useOneStarTime <= 0)
                {
                    CheckNeedStarPlayer();
                }
            }
        }
    }

    /// <summary>
    /// For example, with 2 stars: once the background time has elapsed star 0 appears, after
    /// OneStarTime star 1 appears, and after another OneStarTime the index reaches 2, which is not
    /// less than 2, so the reveal ends.
    /// </summary>
    void CheckNeedStarPlayer()
    {
        if (NowPlayStarId < 0)
            NowPlayStarId = 0;
        else
            NowPlayStarId++;

        if (NowPlayStarId < NeedPlayStarNum)
        {
            useOneStarTime = OneStarTime;
            GameObject Star = StarsObj[NowPlayStarId];
            if (Star != null)
            {
                Star.SetActive(true);
                Animation tAn = Star.GetComponent<Animation>();
                if (tAn != null)
                {
                    tAn.Play();
                }
            }
        }
        else
        {
            ShowStarsUIAnima = false;
            EndShow();
        }        
    }

    void EndShow()
    {
        if (CallClose != null)
        {
            CallClose();
        }
    }

    public void ClearShowUi()
    {
        for (int i = 0; i < StarsObj.Count; i++)
        {
            StarsObj[i].SetActive(false);
            // Unity's Destroy only takes effect at the end of the frame, so detaching first
            // removes the star from its root right away.
            StarsObj[i].transform.parent = null;
            Destroy(StarsObj[i]);
        }
        StarsObj.Clear();
    }

    void CreateStars(bool showObj)
    {
        if (StarsObj.Count > 0)
        {
            ClearShowUi();
        }

        GameObject[] objs = GetStarRoot(NeedPlayStarNum);

        // The chosen root array needs at least one entry per star, because star i is parented to
        // objs[i].
        for (int i = 0; i < NeedPlayStarNum; i++)
        {
            GameObject obj = Instantiate(StarAnimaItem, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.parent = objs[i].transform;
            obj.transform.localPosition = StarAnimaItem.transform.localPosition;
            obj.transform.localScale = StarAnimaItem.transform.localScale;
            obj.SetActive(showObj);
            StarsObj.Add(obj);
        }
    }

    /// <summary>
    /// Returns null for counts outside 1 to 5; a count of 0 is still safe because CreateStars then
    /// runs no loop iterations.
    /// </summary>
    GameObject[] GetStarRoot(int needstar)
    {
        GameObject[] roobj = null;
        if (needstar > 0 && needstar <= 5)
        {
            if (needstar == 1)
                roobj = OneStarRoot;
            if (needstar == 2)
                roobj = TwoStarRoot;
            if (needstar == 3)
                roobj = ThreeStarRoot;
            if (needstar == 4)
                roobj = FourStarRoot;
            if (needstar == 5)
                roobj = FiveStarRoot;
        }
        return roobj;
    }
}
