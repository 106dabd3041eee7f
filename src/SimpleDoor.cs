/*
 * Swings a door open while any object is in its trigger and back once the trigger empties, opening
 * away from the first recorded occupant. Enter and exit maintain an occupant list. UpdateState
 * acts only when that list flips between empty and non-empty, and it starts one rotation
 * coroutine, stopping any that is still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleDoor : MonoBehaviour
{
    public float openSpeed = 0.1f;
    public float openAngle = 90;
    public Vector3 rotationVector = Vector3.up;

    Vector3 originRotation;
    bool active;
    Coroutine coroutine;
    List<GameObject> innerObjects = new List<GameObject>();

    private void Awake()
    {
        originRotation = transform.localEulerAngles;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!innerObjects.Contains(other.gameObject))
            innerObjects.Add(other.gameObject);

        UpdateState();
    }

    private void OnTriggerExit(Collider other)
    {
        innerObjects.Remove(other.gameObject);
        UpdateState();
    }

    void UpdateState()
    {
        bool wasActive = active;

        active = innerObjects.Count > 0;

        if (wasActive != active)
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            float direction = 0;
            if (active)
            {
                // Direction comes from the first occupant's local z. In front of the door (z > 0)
                // gives +1 and behind gives -1, while closing uses 0, the original rotation.
                direction = (transform.InverseTransformPoint(innerObjects[0].transform.position).z > 0) ? 1 : -1;
            }
            coroutine = StartCoroutine(MoveCoroutine(direction));
        }
    }

    private IEnumerator MoveCoroutine(float direction)
    {
        Quaternion targetRotation = Quaternion.Euler(originRotation + direction * rotationVector * openAngle);
        Quaternion initialRotation = transform.localRotation;
        // Speed scales with the Euler-angle distance left to cover, multiplied by openSpeed.
        float speed = Vector3.Magnitude(targetRotation.eulerAngles - initialRotation.eulerAngles) * openSpeed;

        for (float progress = 0; progress <= 100; progress += speed * Time.deltaTime)
        {
            transform.localRotation = Quaternion.Slerp(initialRotation, targetRotation, progress);
            yield return null;
        }
    }
}
