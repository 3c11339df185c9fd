/*
 * Holds a snapshot of one car's garage and upgrade data. The constructor reads each listed CarData
 * field once, so later changes to the source's numeric and flag fields do not show here. It covers
 * the available and last selected colors, decals and tires, plus low-poly tires, upgrade stats and
 * engine sound settings.
 */
using UnityEngine;

public class CachedCarData
{
	public CarColor[] availableColors;
	public CarDecal[] availableDecals;
	public CarTire[] availableTires;
	public bool hasExtraLife;
	public float upgradedMaxSpeed;
	public float upgradedBraking;
	public float upgradedHandling;
	public float upgradedAcceleration;
	public int engineSoundID;
	public float enginePitchModifier;

	public CarColor lastSelectedColor;
	public CarDecal lastSelectedDecal;
	public CarTire lastSelectedTire;
	public CarTire lowPolyTires;

	/// <summary>
	/// orgData must be non-null; each field is assigned as is, with no checks or defaults.
	/// </summary>
	public CachedCarData(CarData orgData)
	{
		availableColors = orgData.availableColors;
		availableDecals = orgData.availableDecals;
		availableTires = orgData.availableTires;
		hasExtraLife = orgData.hasExtraLife;
		upgradedMaxSpeed = orgData.upgradedMaxSpeed;
		upgradedBraking = orgData.upgradedBraking;
		upgradedHandling = orgData.upgradedHandling;
		upgradedAcceleration = orgData.upgradedAcceleration;
		enginePitchModifier = orgData.enginePitchModifier;
		engineSoundID = orgData.engineSoundID;

		lastSelectedColor = orgData.lastSelectedColor;
		lastSelectedDecal = orgData.lastSelectedDecal;
		lastSelectedTire = orgData.lastSelectedTire;
		lowPolyTires = orgData.lowPolyTires;
	}
}
