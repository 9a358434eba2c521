using UnityEngine;

public class CameraFade : MonoBehaviour
{
	public void FadeStart() { }
	public void FadeEnd() { }
}
