/*
 * An ability that lists the items it is told about; duplicates stay, and Uncheck removes one
 * occurrence.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCheckAbility : Ability, IItemChecker {
	public List<GameObject> items;

	public void CheckItem(GameObject item) => items.Add(item);
	public void UncheckItem(GameObject item) => items.Remove(item);
}

public interface IItemChecker {
	void CheckItem(GameObject item);
	void UncheckItem(GameObject item);
}
