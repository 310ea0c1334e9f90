using UnityEngine;

/// <summary>
/// Held by the level handlers as a field type only.
/// </summary>
public class TransformButtonsHandler : MonoBehaviour
{
}
