/*
 * Base for an animal's abilities; AddDeactivator turns the ability off whatever object is passed.
 */
using UnityEngine;

public class Ability : MonoBehaviour {
	public Animal animal;

	public virtual void AbilityAwake() { }
	public virtual void AbilityStart() { }

	public void AddDeactivator(Object deactivator) {
		enabled = false;
	}
}

public class CustomizeAbillity : Ability {
}
