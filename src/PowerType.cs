/*
 * Enumerates nine power kinds, serializable so Unity can store them.
 */
using UnityEngine;

[System.Serializable]
public enum PowerType {
	Cheese,
	Chuck,
	GunPower,
	Grenades,
	Key,
	Card,
	Cash,
	RottenCheese,
	Poison
}
