using UnityEngine;

/// <summary>
/// The club name label over the flags.
/// </summary>
public class LabelUpUi : MonoBehaviour
{
}
