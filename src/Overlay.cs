using UnityEngine;

/// <summary>
/// Base of the full-screen panels shown over the match.
/// </summary>
public class Overlay : MonoBehaviour
{
}
