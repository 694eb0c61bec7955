// Stand-in for the two Standard Assets scripts that src/ uses, written from their callers.
using UnityEngine;

// Each LateUpdate puts the camera behind and above its target and looks at it.
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10;
	public float height = 5;

	public void LateUpdate()
	{
		if (!target) return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt(target);
	}
}

// Turns its object with the mouse while enabled.
public class MouseLook : MonoBehaviour
{
	public float sensitivityX = 15;
	public float sensitivityY = 15;

	public void Update()
	{
		transform.Rotate(-Input.GetAxis("Mouse Y") * sensitivityY, Input.GetAxis("Mouse X") * sensitivityX, 0);
	}
}
