/*
 * Starts the linked JallevexMover when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class JallevexTrigger : MonoBehaviour
{

	public JallevexMover jallevexMover;
	
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            jallevexMover.StartMoving();
        }
    }
}
