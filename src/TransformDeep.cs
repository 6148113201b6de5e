/*
 * Moves the object along its local z axis at 2 units per second, after the frame's other updates.
 */
using UnityEngine;

public class TransformDeep : MonoBehaviour
{
    void Start()
    {
    }

    void LateUpdate()
    {
        transform.Translate(0, 0, 2 * Time.deltaTime);
    }
}
