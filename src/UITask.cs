using UnityEngine;

/// <summary>
/// The battle screen's task panel, which the screen slides in and out.
/// </summary>
public class UITask : MonoBehaviour
{
}
