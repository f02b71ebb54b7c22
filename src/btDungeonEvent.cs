/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class btDungeonEvent : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
