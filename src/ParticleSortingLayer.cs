/*
 * Applies renderQueue once at start to the shared material, so every renderer using that material
 * is affected.
 */
using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour {
	public int renderQueue;

	void Start () {
		GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;
	}
}
