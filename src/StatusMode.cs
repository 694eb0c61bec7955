/*
 * Names two serializable modes, Objective and Tutorial, for stored fields.
 */
using UnityEngine;

[System.Serializable]
public enum StatusMode {
	Objective,
	Tutorial
}
