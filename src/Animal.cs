/*
 * Gathers the abilities on an animal and its children at Awake and wires them up; at Start it
 * hands the item checkers among them to every PlayerTriggerCollider below it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Animal : MonoBehaviour {
	public GameObject mapMark;
	public Transform mapMarkTransform;

	protected Animator[] animators;
	protected List<Ability> abilities;
	protected List<Ability> collisionCheckers;
	protected Dictionary<Type, Ability> abilitiesDictionary;

	protected virtual void Awake() {
		// mapMark has to be assigned before Awake, since it is read only here.
		if (mapMark != null) mapMarkTransform = mapMark.transform;
		animators = GetComponentsInChildren<Animator>(true);
		InitializeAbilities();
	}

	protected virtual void InitializeAbilities() {
		abilities = new List<Ability>(GetComponentsInChildren<Ability>(true));
		collisionCheckers = abilities.FindAll(ability => ability is IItemChecker);
		// Three passes, so every ability has its animal before any AbilityAwake, and all have
		// woken before any AbilityStart.
		foreach (Ability ability in abilities) ability.animal = this;
		foreach (Ability ability in abilities) ability.AbilityAwake();
		foreach (Ability ability in abilities) ability.AbilityStart();
	}

	protected virtual void Start() {
		foreach (PlayerTriggerCollider trigger in GetComponentsInChildren<PlayerTriggerCollider>()) {
			trigger.itemCheckers.AddRange(collisionCheckers.ConvertAll(checker => (IItemChecker)checker));
		}
	}

	protected virtual void Update() { }
}
