/*
 * Holds a public list of xdFx entries on a component. destroySelf removes only the component and
 * does nothing to the effects in the list.
 */
using System.Collections.Generic;
using UnityEngine;
using xdMapZoneSpc;

public class xdLoopFxList : MonoBehaviour
{
    public List<xdFx> list = new List<xdFx>(0);
    public void destroySelf()
    {
        UnityEngine.GameObject.Destroy(this);
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
