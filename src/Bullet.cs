/*
 * Destroys its object distance seconds after it wakes, five seconds by default.
 */
using System;
using UnityEngine;

[Serializable]
public class Bullet : MonoBehaviour
{
    public int distance;

    public Bullet()
    {
        distance = 5;
    }

    public void Awake()
    {
        UnityEngine.Object.Destroy(gameObject, distance);
    }

    public void Main()
    {
    }
}
