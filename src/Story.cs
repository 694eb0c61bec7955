/*
 * Plays the images array as a slideshow that advances when a countdown of delay seconds runs out
 * or Fire1 is pressed, and loads the named level after the last image or while Escape is held.
 * Update slowly turns and zooms the picture through guiTime and guiScale, OnGUI applies them, and
 * NextImage resets them.
 */
using UnityEngine;

[System.Serializable]
public class Story : MonoBehaviour {

	public string level;
	public Texture[] images;
	public float nvr = 864; //	Native y resolution
	public float nhr = 1152; //	Native x resolution
	public bool shouldRot = true;
	public bool fitToScreen = true;
	public float guiTime = 0;
	public float guiScale = 1;
	public int delay = 30;
	private float timer;

	private int index = 0;

	public void OnGUI () {

		// Scales by screen height over native height, so a 1080-pixel-high screen gives 1.25.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero,Quaternion.identity,new Vector3(Screen.height/nvr,Screen.height/nvr,1));

		// guiTime falls 0.25 per second, so rotation stops after 80 seconds.
		if (guiTime> -20.0f && shouldRot) {
			GUIUtility.RotateAroundPivot(guiTime, new Vector2(nhr/2,nvr/2));
		}
		if (guiScale<2) {
			GUIUtility.ScaleAroundPivot(new Vector2(guiScale,guiScale), new Vector2(nhr/2,nvr/2));
		}
		if (fitToScreen) {
			GUI.DrawTexture (new Rect (0,0,nhr,nvr), images[index], ScaleMode.ScaleToFit ,true,0);
		}else {
			GUI.DrawTexture (new Rect (nhr/2 - images[index].width/2, nvr/2 - images[index].height/2, images[index].width, images[index].height), images[index], ScaleMode.ScaleToFit, true,0); 
		}
	}
  
	public void  Update () {

		timer -= Time.deltaTime;
		if(!(timer>0))
			NextImage();

		if (Input.GetButtonDown("Fire1"))
			NextImage();

		if (Input.GetKey("escape"))
			LoadLevel();

		guiTime-=Time.deltaTime/4;
		guiScale+=Time.deltaTime/40;


	
	}
	
	public  void  LoadLevel () {
		Application.LoadLevel(level);
	}
	
	public  void  NextImage () {
		// Each advance restarts the countdown and resets rotation to 0 and zoom to 0.8.
		timer = delay;
		if(index<images.Length-1)
			index++;
		else
			LoadLevel();

		guiTime = 0;
		guiScale = 0.8f;
	}
	
	public  void  Main () {
        timer = delay;
	}
}
