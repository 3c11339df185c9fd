/*
 * A garage item holding a Unity color, whose type reports "color".
 */
using UnityEngine;

[System.Serializable]
public class CarColor : GarageItem
{
	public Color color;

	public override string type
	{
		get
		{
			return "color";
		}
	}
}
