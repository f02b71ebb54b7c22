/*
 * Pairs a material's godEquipData with its required count.
 */
using UnityEngine;

public class godEquipCailiao
{
    public godEquipData cailiao;
    public int count;
}
