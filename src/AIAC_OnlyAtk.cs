/*
 * Action with no behaviour of its own; every hook is AIActionRoot's empty default.
 */
using UnityEngine;

public class AIAC_OnlyAtk : AIActionRoot {
    public AIAC_OnlyAtk() {
    }
}
