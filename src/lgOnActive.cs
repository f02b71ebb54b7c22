/*
 * Declares an OnActive(bool) handler whose body is empty.
 */
using UnityEngine;

public class lgOnActive : MonoBehaviour
{

    void OnActive(bool isActive)
    {
    }
}
