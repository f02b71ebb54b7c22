using UnityEngine;


[ExecuteInEditMode]
public class UIContorlFontScale : MonoBehaviour {
    public float scalex;
    public float scaley;
    private void Start() {
        SetLabelFont();
    }
    void SetLabelFont() {
        UILabel[] lables = this.gameObject.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < lables.Length; i++) {
            // Sets every child label's local x,y scale; z is kept, and Start
            // runs in edit mode too.
            lables[i].transform.localScale = new Vector3(scalex, scaley, lables[i].transform.localScale.z);
        }
    }
}
