/*
 * Holds only a static instance field; nothing in this class assigns it.
 */
using UnityEngine;

public class privorio_sdk : MonoBehaviour
{
    public static privorio_sdk instance;
}
