/*
 * Keeps one mark per CreateMapMark call as a child of the legend, in creation order. Every Update
 * puts each mark at a fixed height straight over its target's x and z.
 */
using System.Collections.Generic;
using UnityEngine;

public enum LegendPointType { Home, Player }

public class MapLegendController : MonoBehaviour {
	static MapLegendController instance;
	public static MapLegendController Instance { get { if (instance == null) instance = FindObjectOfType<MapLegendController>(); return instance; } }

	public List<LegendPointType> types;
	List<(Transform mark, Transform target, float height)> marks = new List<(Transform, Transform, float)>();

	public bool HasType(LegendPointType type) => types.Contains(type);

	public GameObject CreateMapMark(LegendPointType type, Transform target, float height) {
		GameObject mark = new GameObject(type + " mark");
		mark.transform.SetParent(transform);
		marks.Add((mark.transform, target, height));
		// Placed at once, so a new mark is in position before the next frame.
		Update();
		return mark;
	}

	void Update() {
		foreach (var m in marks) m.mark.position = m.target.position.XZ(m.height);
	}
}
