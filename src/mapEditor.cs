/*
 * Empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class mapEditor : MonoBehaviour {

    void Start() {
    }

    void Update() {
    }
}
