/*
 * Names three serializable view modes: Third, First and ThirdFirst.
 */
using UnityEngine;

[System.Serializable]
public enum ViewMode {
	Third,
	First,
	ThirdFirst
}
