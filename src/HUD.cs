/*
 * Each OnGUI pass draws either the pause menu or the bottom status bar on a virtual 1152 by 864
 * canvas, and Update handles the escape, cursor and Status keys. Update flips paused, and OnGUI
 * then sets Time.timeScale and picks the screen. The status text comes from the LevelController on
 * this object, chosen by statusMode, and the weapon text comes from the player's MouseStats.
 */
using System;
using UnityEngine;

[Serializable]
public class HUD : MonoBehaviour
{
	public float yPos;
	public float xPos;
	public int buttonWidth = 256;
	public int buttonHeight = 48;
	public int statWidth = 512;
	public int buttonPadding = 16;
	public float nativeVerticalResolution = 864;
	public float nativeHorizontalResolution = 1152;
	public GUISkin gSkin;
	public GUISkin hSkin;
	public bool paused = false;
	public Texture HUDBack;
	public Texture statusTex;
	public StatusMode statusMode = StatusMode.Objective;

	public void OnGUI()
	{
		GUI.skin = gSkin;
		// Centers the menu column: 1152/2 - 256/2 = 448.
		xPos = (nativeHorizontalResolution/2)-(buttonWidth/2);
		yPos = nativeVerticalResolution;
		// Both axes scale by screen height over 864, so a 1080-pixel-high screen draws at 1.25 and
		// the layout keeps its proportions instead of stretching to the width.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.height / nativeVerticalResolution, Screen.height / nativeVerticalResolution, 1));
	
		// yPos counts down from 864, so 864 - yPos gives each row's top: the label at 0, Continue
		// at 80, Save & Quit at 144.
		if(paused) {
			// OnGUI and Update keep running at time scale 0, so escape can still unpause.
			Time.timeScale = 0;
			GUI.Label(new Rect(xPos,nativeVerticalResolution-yPos,buttonWidth,64),"-Paused-");
			yPos -= 64 + buttonPadding;
			if (GUI.Button(new Rect(xPos,nativeVerticalResolution-yPos,buttonWidth,buttonHeight), "Continue")) {
				paused = false;
			}
			yPos -= buttonHeight + buttonPadding;
			if (GUI.Button(new Rect(xPos,nativeVerticalResolution-yPos,buttonWidth,buttonHeight), "Save & Quit")) {
				GameObject.FindWithTag("GameController").GetComponent<LevelController>().Quit(true);
			}
		} else {
			GUI.skin = hSkin;
			Time.timeScale = 1;
			yPos = nativeVerticalResolution - 96;
			xPos = 0;
			GUI.DrawTexture(new Rect(0,yPos,nativeHorizontalResolution,96),HUDBack,ScaleMode.StretchToFill,true,0);
			
			if(GameObject.FindWithTag("Player")) {
				var health = (int)((dynamic)GameObject.FindWithTag("Player").GetComponent("MouseStats")).health;
				GUI.Label(new Rect(xPos,yPos,180-2,64),"Health : "+health);
				// Centers the status panel: 0 + 576 - 256 = 320; without a player it stays at x 0.
				xPos += (nativeHorizontalResolution/2) - (statWidth/2);
			}
			GUI.DrawTexture(new Rect(xPos,yPos,statWidth,98),statusTex,ScaleMode.StretchToFill,true,0);
			
			string displayString = null;
			
			// Without a LevelController, displayString stays null and the label is empty.
			if(GetComponent(typeof(LevelController))) {
				if(statusMode == StatusMode.Objective) {
					displayString = (string)(((dynamic)GetComponent(typeof(LevelController))).objective);
				} else if(statusMode == StatusMode.Tutorial) {
					displayString = (string)(((dynamic)GetComponent(typeof(LevelController))).tutorial);
				}
			}

			GUI.Label(new Rect(xPos,yPos-10,statWidth,98),displayString,"StatusDisplay");
			xPos = nativeHorizontalResolution-178;

			GUI.Label(new Rect(xPos,yPos,180-2,64), WeaponDisplay());
		}
	}
	
	public void Update() {
		Screen.lockCursor = !paused;
		
		if(Input.GetKeyDown("escape")) {
			paused = !paused;
		}
		// GUI elements that hide while paused follow the flag.
		if(GameObject.FindWithTag("DisplayText")) {
			GameObject.FindWithTag("DisplayText").SendMessage("DidPause", paused, SendMessageOptions.DontRequireReceiver);
		}
		
		if(Input.GetButtonDown("Status")) {
			if(statusMode == StatusMode.Objective) {
				statusMode = StatusMode.Tutorial;
			} else if (statusMode == StatusMode.Tutorial) {
				statusMode = StatusMode.Objective;
			}
		}
	}

	[Boo.Lang.DuckTyped]
	public dynamic WeaponDisplay()
	{
		dynamic weaponStats;
		dynamic info = null;

		if(GameObject.FindWithTag("Player")) {
			weaponStats = GameObject.FindWithTag("Player").GetComponent("MouseStats");
				
			if(weaponStats.currentWeapon == "Hands") {
				if(weaponStats.isChuck) {
					info = "CHUCK NORRIS";
				} else {
					info = "Melee";
				}
			} else if (weaponStats.currentWeapon == "Handgun") {
				info = weaponStats.gunMode;
			} else if (weaponStats.currentWeapon == "Cash") {
				info = "Cash";
			}
		}
		
		return info;
	}

	public void Main()
	{
	}
}
