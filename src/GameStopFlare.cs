/*
 * Pairs a flare's anchor transform with the flare object that GameFlareController.prepare creates
 * under it.
 */
using System;
using UnityEngine;

[Serializable]
public class GameStopFlare {
	public Transform container;
	public Transform flare;
}
