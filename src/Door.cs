/*
 * Destroys itself to unlock when the Player touches it holding enough keys or keycards, read from
 * MouseStats, and reports the result through the Messager on the DisplayText object.
 */
using System;
using UnityEngine;

[Serializable]
public class Door : MonoBehaviour
{
    public bool requireCard = false;

    public void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            dynamic stats = col.gameObject.GetComponent(typeof(MouseStats));

            // A plain door needs at least one key, and a card door needs three cards whatever the
            // key count; otherwise the message counts the missing cards, so 1 card gives "Need 2
            // keycards".
            if (stats.keys > 0 && !requireCard)
            {
                ((dynamic)GameObject.FindWithTag("DisplayText").GetComponent(typeof(Messager))).DisplayMessage("Door unlocked");
                UnityEngine.Object.Destroy(gameObject);
            }
            else if (stats.cards >= 3 && requireCard)
            {
                ((dynamic)GameObject.FindWithTag("DisplayText").GetComponent(typeof(Messager))).DisplayMessage("Door unlocked");
                UnityEngine.Object.Destroy(gameObject);
            }
            else
            {
                ((dynamic)GameObject.FindWithTag("DisplayText").GetComponent(typeof(Messager))).DisplayMessage(!requireCard ? "Door Locked" : "Need " + (3 - stats.cards) + " keycards");
            }
        }
    }

    public void Main()
    {
    }
}
