/*
 * Declares an empty level-select component with no fields or behavior.
 */
using UnityEngine;

  public class PanelLevelSelect : MonoBehaviour
  {
  }
