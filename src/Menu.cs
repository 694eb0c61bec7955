/*
 * Draws the main menu with immediate-mode GUI, and runs in the editor as well. currentScreen
 * chooses between the menu, options and credits screens; any other value draws nothing. Controls
 * are laid out in a fixed 1152×864 space and scaled to the real screen height. Play loads the
 * level name that LevelController.Save last stored.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class Menu : MonoBehaviour 
{
	public float yPos;
	public float xPos;
	public int buttonWidth;
	public int buttonHeight;
	public int buttonPadding;
	public float nativeVerticalResolution;
    public float nativeHorizontalResolution;
	public  GUISkin gSkin;
	public string currentScreen;

	public Menu()
	{
		buttonWidth = 256;
		buttonHeight = 48;
		buttonPadding = 16;
		nativeVerticalResolution = 864.0f;
		nativeHorizontalResolution = 1152f;
		currentScreen = "Menu";
	}
	
	public void OnGUI () {
		GUI.skin = gSkin;
		// With the defaults, xPos = 576 − 128 = 448 and yPos = 432 − 200 = 232.
		xPos = nativeHorizontalResolution/2 - (buttonWidth/2);
		yPos = nativeVerticalResolution/2 - 200;
		// Both axes are scaled by screen height over 864, so the proportions stay the same. On a
		// 1080-pixel-high screen the scale is 1.25.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity,
                                new Vector3 (Screen.height/nativeVerticalResolution, Screen.height/nativeVerticalResolution, 1));
		if (currentScreen == "Menu") {	
			if(GUI.Button(new Rect(xPos, yPos,buttonWidth, buttonHeight), "Play")) {
				//Load last level, if null, load first level
				Application.LoadLevel(PlayerPrefs.GetString("Level", "Level1"));
			}
			// Each row steps down 48 + 16 = 64 units: 232, 296, 360, 424, 488.
			yPos += buttonHeight + buttonPadding;
			if(GUI.Button(new Rect(xPos, yPos,buttonWidth, buttonHeight), "Vote")) {
				Application.OpenURL("http://www.udevgames.com/");
			}
			yPos += buttonHeight + buttonPadding;
			if(GUI.Button(new Rect(xPos, yPos,buttonWidth, buttonHeight), "Options")) {
				currentScreen = "Options";
			}
			yPos += buttonHeight + buttonPadding;
			if(GUI.Button(new Rect(xPos, yPos,buttonWidth, buttonHeight), "Credits")) {
				currentScreen = "Credits";
			}
			yPos += buttonHeight + buttonPadding;
			// The label shows the mode a click will switch to.
			if(GUI.Button(new Rect(xPos, yPos,buttonWidth, buttonHeight), Screen.fullScreen? "Windowed" : "Full Screen" )) {
				Screen.fullScreen = !Screen.fullScreen;
			}
		} else if (currentScreen == "Options") {
			if(GUI.Button(new Rect(xPos, yPos,buttonWidth, buttonHeight), "Back")) {
				currentScreen = "Menu";
			}
		} else if (currentScreen == "Credits") {
			// The third argument is a style name looked up in the assigned skin.
			GUI.Label(new Rect(xPos, yPos,buttonWidth, buttonHeight), "Programming, Sound: Alex Morrow", "Credits");
			yPos += buttonHeight + buttonPadding;
			GUI.Label(new Rect(xPos, yPos,buttonWidth, buttonHeight), "Art: Jamie Morrow \n Alex Morrow", "Credits");
			yPos += buttonHeight + buttonPadding;
			GUI.Label(new Rect(xPos, yPos,buttonWidth, buttonHeight), "Music, Story: Casey Morrow", "Credits");
			yPos += buttonHeight + buttonPadding;
			GUI.Label(new Rect(xPos, yPos,buttonWidth, buttonHeight), "Design: Alex Morrow, Jamie Morrow", "Credits");
			yPos += buttonHeight + buttonPadding;
			if(GUI.Button(new Rect(xPos, yPos,buttonWidth, buttonHeight), "Back")) {
				currentScreen = "Menu";
			}
		}
	
	}
	
	
	
	public void Main() {}	
}
