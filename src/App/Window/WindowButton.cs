/*
 * Enables its collider only while windowWrap is at full scale; without windowWrap, nothing
 * changes.
 */
using UnityEngine;

namespace App.Window
{
  public class WindowButton : MonoBehaviour
  {
    public Transform windowWrap;

    private void Update()
    {
      if (windowWrap != null)
      {
        collider.enabled = windowWrap.localScale == Vector3.one;
      }
    }
  }
}
