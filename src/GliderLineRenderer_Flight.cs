/*
 * Each frame copies the world positions of six transforms on the glider into positions 0 to 5 of
 * the LineRenderer on the same object. This keeps the line attached to the model as it moves.
 */
using UnityEngine;

public class GliderLineRenderer_Flight : MonoBehaviour
{

    // Attachs points on model (glider) and draws attached line renderer based on points.

    public Transform point01, point02, point03, point04, point05, point06;
    private LineRenderer lineRenderer;

    public void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();

    }

    public void Update()
    {
        // Points are converted into this object's local space, so they line up only when the
        // LineRenderer draws in local coordinates.
        lineRenderer.SetPosition(0, transform.InverseTransformPoint(point01.position));
        lineRenderer.SetPosition(1, transform.InverseTransformPoint(point02.position));
        lineRenderer.SetPosition(2, transform.InverseTransformPoint(point03.position));
        lineRenderer.SetPosition(3, transform.InverseTransformPoint(point04.position));
        lineRenderer.SetPosition(4, transform.InverseTransformPoint(point05.position));
        lineRenderer.SetPosition(5, transform.InverseTransformPoint(point06.position));


    }
}
