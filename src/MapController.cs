/*
 * Lazily found holder of the map camera height, which is 50 in the game scene.
 */
using UnityEngine;

public class MapController : MonoBehaviour {
	static MapController instance;
	public static MapController Instance { get { if (instance == null) instance = FindObjectOfType<MapController>(); return instance; } }

	public float cameraHeight;
}
