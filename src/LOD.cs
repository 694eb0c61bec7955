/*
 * Culls distant objects. Each frame it compares the distance to the main camera against the
 * distance field. It then sets enabled on every Renderer and Light in this object and its
 * children: on within range, off beyond it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LOD : MonoBehaviour
{
	/// <summary>
	/// Threshold in world units. With 500, an object 499.9 units away stays visible and one at
	/// exactly 500 is hidden, since the test is strictly less-than.
	/// </summary>
	public float distance = 500;

	public void Update ()
	{
		// Within range, renderers and lights are switched back on; out of range, both are switched off.
		if (Vector3.Distance (this.transform.position, Camera.main.transform.position) < this.distance) {
			// Items are set through dynamic property access, so any component in the list that has
			// an enabled property is handled the same way.
			var renderers = UnityRuntimeServices.GetEnumerator(GetComponentsInChildren(typeof(Renderer)));
			while(renderers.MoveNext())
			{
				var item = renderers.Current;
				RuntimeServices.SetProperty (item, "enabled", true);
				UnityRuntimeServices.Update (renderers, item);
			}

			var lights = UnityRuntimeServices.GetEnumerator(GetComponentsInChildren(typeof(Light)));
			while(lights.MoveNext())
			{
				var item = lights.Current;
				RuntimeServices.SetProperty (item, "enabled", true);
				UnityRuntimeServices.Update (lights, item);
			}
		} else {
			var renderers = UnityRuntimeServices.GetEnumerator(GetComponentsInChildren(typeof(Renderer)));
			while(renderers.MoveNext())
			{
				var item = renderers.Current;
				RuntimeServices.SetProperty (item, "enabled", false);
				UnityRuntimeServices.Update (renderers, item);
			}

			var lights = UnityRuntimeServices.GetEnumerator(GetComponentsInChildren(typeof(Light)));
			while(lights.MoveNext())
			{
				var item = lights.Current;
				RuntimeServices.SetProperty (item, "enabled", false);
				UnityRuntimeServices.Update (lights, item);
			}
		}
	}

	public void Main ()
	{
	}

	public LOD ()
	{
		this.distance = 500;
	}
}
