/*
 * Holds spawn data for allies tied to a parent animal.
 */
using UnityEngine;
#pragma warning disable CS0649

public class AlliesSpawner: MonoBehaviour {
	public Animal parentAnimal;
	public float currentProgress;
	public int spawnCount = 1;
}
