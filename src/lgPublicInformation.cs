/*
 * Holds grid and prefab references; InitPublicInformation accepts a count but does nothing.
 */
using UnityEngine;

public class lgPublicInformation : MonoBehaviour
{
    public GameObject TipGrid;
    public GameObject TipPrefab;
    public GameObject LabelGrid;
    public GameObject LabelPrefab;

    public void InitPublicInformation(int Tips)
    {
    }
}
