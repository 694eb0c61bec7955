/*
 * When reset in the editor, switches off the camera under the child path "50c Gun/Gun/Camera".
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class DeactivateM249Cam : MonoBehaviour
{
    public void Reset()
    {
        transform.Find("50c Gun/Gun/Camera")
            .gameObject.active = false;
    }

    public void Main()
    {
    }
}
