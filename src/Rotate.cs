/*
 * Spins this object around its local y axis by rotateSpeed degrees every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Rotate : MonoBehaviour
{
	public float rotateSpeed = 1f;

	public void Update ()
	{
		this.transform.Rotate (0, this.rotateSpeed, 0);
	}

	public void Main ()
	{
	}

	public Rotate ()
	{
		this.rotateSpeed = 1f;
	}
}
