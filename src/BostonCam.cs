/*
 * Each frame, points the attached SmoothFollow at the Player-tagged object whenever it has no
 * target, so a respawned player is followed again.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(SmoothFollow))]
public class BostonCam : MonoBehaviour {
	
	public Color camColor;
	
	public BostonCam() {
		camColor = Color.black;
	}
	
	public void Update () {
	if (!((SmoothFollow)GetComponent("SmoothFollow")).target && GameObject.FindWithTag("Player"))
		((SmoothFollow)GetComponent("SmoothFollow")).target = GameObject.FindWithTag("Player").transform;	
	}
	
	public void Main() {
		((Camera)GetComponent("Camera")).backgroundColor = camColor;
	}
}
