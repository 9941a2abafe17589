/*
 * Mirrors this component's enabled state onto target: enabling activates it and disabling
 * deactivates it.
 */
using UnityEngine;

namespace App.Utility
{
  public class SyncActiveObject : MonoBehaviour
  {
    [SerializeField]
    private GameObject target;

    private void OnEnable()
    {
      target.SetActive(true);
    }

    private void OnDisable()
    {
      target.SetActive(false);
    }
  }
}
