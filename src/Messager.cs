/*
 * Shows a rolling list of messages in this object's GUIText. DisplayMessage appends a message and
 * redraws the list. It also schedules removal of the oldest message three seconds later, so each
 * message stays on screen for about three seconds.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Messager : MonoBehaviour
{
	/// <summary>
	/// Kept in arrival order: index 0 is the oldest, which Shift removes.
	/// </summary>
	private UnityScript.Lang.Array messages;

	public void Start ()
	{
	}

	public void DisplayMessage (object message)
	{
		this.messages.Add (message);
		this.UpdateDisplay ();
		this.Invoke ("DeleteOldestMessage", 3);
	}

	public void DeleteOldestMessage ()
	{
		if (this.messages.length > 0) {
			this.messages.Shift ();
			this.UpdateDisplay ();
		}
	}

	public void UpdateDisplay ()
	{
		string text = string.Empty;
		for (int i = 0; i < this.messages.length; i++) {
			// Each message is followed by a newline, so messages A and B render as two lines.
			text = (string)RuntimeServices.Coerce (RuntimeServices.InvokeBinaryOperator ("op_Addition", text, RuntimeServices.InvokeBinaryOperator ("op_Addition", this.messages [i], "\n")), typeof(string));
		}

		this.guiText.text = text;
	}

	public void Main ()
	{
	}

	public Messager ()
	{
		this.messages = new UnityScript.Lang.Array ();
	}
}
