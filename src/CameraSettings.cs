/// <summary>
/// A serializable camera preset, chosen by mode, with height, z offset, angle, field of view, fog
/// and follow rules.
/// </summary>
[System.Serializable]
public class CameraSettings
{
	public string name;
	public CameraMode mode;
	public float height;
	public float offsetZ;
	public float angle;
	public bool fixedX;
	public bool carDependentPosition;
	public bool fixedAngle;
	public float carRotationMultiplier = 1f;
	public float fov;
	public bool fog;
}
