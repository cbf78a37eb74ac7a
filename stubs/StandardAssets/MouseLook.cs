// Stand-in for MouseLook of Unity's standard assets: turns its object by the mouse, yaw from
// "Mouse X" or pitch from "Mouse Y", the axis set by the scene.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public enum RotationAxes { MouseX, MouseY }
	public RotationAxes axes = RotationAxes.MouseX;
	public float sensitivityX = 15;
	public float sensitivityY = 15;
	public float minimumY = -60;
	public float maximumY = 60;
	float pitch;

	void Update()
	{
		if (axes == RotationAxes.MouseX)
			transform.Rotate(new Vector3(0, Input.GetAxis("Mouse X") * sensitivityX, 0));
		else
		{
			pitch = Mathf.Clamp(pitch + Input.GetAxis("Mouse Y") * sensitivityY, minimumY, maximumY);
			transform.localEulerAngles = new Vector3(-pitch, transform.localEulerAngles.y, 0);
		}
	}
}
