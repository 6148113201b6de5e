/*
 * Moves the object along its local x axis at 5 units per second every frame.
 */
using UnityEngine;

public class TransformForward : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        transform.Translate(5 * Time.deltaTime, 0, 0);
    }
}
