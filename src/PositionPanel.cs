/*
 * Moves the object to LocalPx once, on the first Update after Click is set true; with
 * ExecuteInEditMode this also works in the editor.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Grid"), ExecuteInEditMode]
public class PositionPanel : MonoBehaviour
{
  #region Exposed Attributes

  public Vector3 LocalPx = Vector3.zero;

  #endregion


  #region System Overrides

  // Use this for initialization
  void Start()
  {
	
  }
	
  // Update is called once per frame
  void Update()
  {
    if (Click)
    {
      // Cleared before moving so each set of Click moves the object exactly once.
      Click = false;
      ChangePosition();
    }
  }

  #endregion

  #region Public Methods

  public bool Click;
  private void ChangePosition()
  {
    this.transform.localPosition = new Vector3(LocalPx.x, LocalPx.y, LocalPx.z);
  }

  #endregion
}
