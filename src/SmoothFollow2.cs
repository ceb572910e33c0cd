using UnityEngine;

/// <summary>
/// Follow camera: stays distance away from target, looking at it, pitched down by RotationX and
/// turned around it by RotationY degrees of world yaw, so the view (and the joystick's camera
/// space) turns only when RotationY changes.
/// </summary>
public class SmoothFollow2 : JalriTec.BaseCamera
{
	public Transform target;
	public float distance = 6.0f;
	// The distance set back once the player lands and runs on the ground.
	public float runDistance = 6.0f;
	public float RotationX;
	public float RotationY;

	public override bool additiveRotation { get; set; }

	// Target stays the camera's own, so that the kit's players can switch back to it.
	public override void switchTargets(Transform newTarget, float speed = 1.0F)
	{
		target = newTarget;
	}

	void Awake()
	{
		initialize();
	}

	void LateUpdate()
	{
		if (!target)
			return;
		Quaternion rotation = Quaternion.Euler(RotationX, RotationY, 0);
		transform.position = target.position - rotation * Vector3.forward * distance;
		transform.rotation = rotation;
	}
}
