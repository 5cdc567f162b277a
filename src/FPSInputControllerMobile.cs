using UnityEngine;

/// <summary>
/// The player's touch controller; the round's end calls onZoomEnd to leave the scope view.
/// </summary>
public class FPSInputControllerMobile : MonoBehaviour
{
	public Camera fpsCamera;
	public float normalFieldOfView = 60;

	public void onZoomEnd ()
	{
		fpsCamera.fieldOfView = normalFieldOfView;
	}
}
