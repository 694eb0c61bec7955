/*
 * Hides this object's GUI texture and text on DidPause(true) and shows them again on
 * DidPause(false).
 */
using System;
using UnityEngine;

[Serializable]
public class HideGuiWhenPaused : MonoBehaviour
{
	public void DidPause (bool pause)
	{
		if (this.guiTexture) {
			this.guiTexture.enabled = !pause;
		}

		if (this.guiText) {
			this.guiText.enabled = !pause;
		}
	}

	public void Main ()
	{
	}

	public HideGuiWhenPaused ()
	{
	}
}
