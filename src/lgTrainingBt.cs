/*
 * Forwards a click on a tip's button to that tip's lgTrainingTipPrefabMag, passing the button's
 * world position, and reacts only to the first click.
 */
using UnityEngine;

public class lgTrainingBt : MonoBehaviour
{
    private bool beClick;
    public lgTrainingTipPrefabMag lgTrainingTipPrefabMagCS;
    void OnClick()
    {
        if (beClick)
            return;
        // Set before any lookup, so even a click that finds no manager is not retried.
        beClick = true;
        if (lgTrainingTipPrefabMagCS)
        {
            lgTrainingTipPrefabMagCS.TipBoxOnClick(gameObject.transform.position);
        }
        else
        {
            // When the field is unset, the manager is looked up on the direct parent and cached
            // for later.
            GameObject parent = gameObject.transform.parent.gameObject;
            if (parent != null)
            {
                lgTrainingTipPrefabMagCS = parent.GetComponent<lgTrainingTipPrefabMag>();
                if (lgTrainingTipPrefabMagCS != null)
                {
                    lgTrainingTipPrefabMagCS.TipBoxOnClick(gameObject.transform.position);
                }
            }
        }
    }
}
