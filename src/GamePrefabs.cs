/*
 * Prefab holder found lazily; a destroyed cached instance equals null, so the next call searches
 * again.
 */
using UnityEngine;

public class GamePrefabs : MonoBehaviour {
	static GamePrefabs instance;
	public static GamePrefabs Instance { get { if (instance == null) instance = FindObjectOfType<GamePrefabs>(); return instance; } }

	public GameObject mapMark;
	public GameObject mannequinCamera;
}
