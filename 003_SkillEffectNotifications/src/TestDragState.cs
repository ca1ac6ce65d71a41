using UnityEngine;

/// <summary>
/// Marks a collider of the lobby's main panel; TestMainPanelDragState adds one to each of them.
/// </summary>
public class TestDragState : MonoBehaviour
{
}
