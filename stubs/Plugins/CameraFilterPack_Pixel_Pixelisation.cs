// Stand-in for the Camera Filter Pack pixelisation screen effect: keeps its strength, draws nothing.
using UnityEngine;

public class CameraFilterPack_Pixel_Pixelisation : MonoBehaviour
{
	public static float ChangePixel = 8f;

	public float _Pixelisation = 8f;

	void Update()
	{
		_Pixelisation = ChangePixel;
	}
}
