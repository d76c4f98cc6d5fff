using UnityEngine;

/// <summary>
/// Marker component the loop scroll view callback looks up on each achievement row widget.
/// </summary>
public class AchievementItemContainer : MonoBehaviour {
}
