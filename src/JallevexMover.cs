/*
 * Eases the object toward a destination position and rotation each frame and, when looping is set,
 * eases back to the pose recorded by StartMoving and repeats. StartMoving must run first, since
 * MoveBack and StopMovers return to that recorded pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JallevexMover : MonoBehaviour
{
    private Vector3 startPosition;
    private Quaternion startRotation;
    public float speed = 1.0F;
    public Vector3 destinationRotation;
    public GameObject trigger;
    public Transform destination;
    public bool isLooping;

    public void StartMoving()
    {
        // Calling this again mid-motion makes the current pose the new home.
        startRotation = transform.rotation;
        startPosition = transform.position;
        StartCoroutine("Moving");
    }
    public void StopMovers()
    {
        StopAllCoroutines();
        transform.position = startPosition;
        transform.rotation = startRotation;
    }

    IEnumerator Moving()
    {


        while (transform.position != destination.position)
        {
            // Each frame closes the fraction speed*deltaTime of the remaining gap, e.g. speed 1 at
            // 0.02s per frame closes 2%, so motion slows near the target. Only position, through
            // Unity's approximate Vector3 equality, ends the loop.
            transform.position = Vector3.Lerp(transform.position, destination.position, speed * Time.deltaTime);

            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(destinationRotation),
                speed * Time.deltaTime);
            yield return null;
        }

        if (isLooping)
        {
            StartCoroutine("MoveBack");
        }
    }

    IEnumerator MoveBack()
    {
        while (transform.position != startPosition)
        {
            transform.position = Vector3.Lerp(transform.position, startPosition, speed * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, startRotation, speed * Time.deltaTime);

            yield return null;
        }

        // Moving and MoveBack start each other, so the cycle runs until StopMovers stops all
        // coroutines.
        StartCoroutine(Moving());
    }
}
