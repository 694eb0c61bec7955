using System;
using UnityEngine;

[Serializable]
public class UVScroller : MonoBehaviour
{
	public float scrollSpeed = 0.1f;

	public void Update ()
	{
		float num = Time.time * this.scrollSpeed;
		// The bump map and the main texture drift at different horizontal rates, and the bump map
		// also moves in the opposite direction. For example, num = 1 gives offsets of about -0.143
		// and 0.1.
		this.renderer.material.SetTextureOffset ("_BumpMap", new Vector2 (num / -7f, num));
		this.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (num / 10f, num));
	}

	public void Main ()
	{
	}

	public UVScroller ()
	{
		scrollSpeed = 0.1f;
	}
}
