using System;
using UnityEngine;

[Serializable]
public class UVScroller : MonoBehaviour
{
	public float scrollSpeed = 0.1f;

	public void Update ()
	{
		float scroll = Time.time * this.scrollSpeed;
		// The bump map and the main texture drift at different horizontal rates, and the bump map
		// also moves in the opposite direction. For example, scroll = 1 gives offsets of about -0.143
		// and 0.1.
		this.renderer.material.SetTextureOffset ("_BumpMap", new Vector2 (scroll / -7f, scroll));
		this.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (scroll / 10f, scroll));
	}

	public void Main ()
	{
	}

	public UVScroller ()
	{
		scrollSpeed = 0.1f;
	}
}
