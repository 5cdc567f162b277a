using UnityEngine;

/// <summary>
/// The framing an animal carries for the follow camera (SmoothFollow).
/// </summary>
public class CameraPlacer : MonoBehaviour
{
	public float distance;
	public float height;
}
