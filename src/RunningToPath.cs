/*
 * Walks the object through the points in order at speed units a second, then stops and reports the
 * last point.
 */
using UnityEngine;
using UnityEngine.Events;

public class RunningToPath : MonoBehaviour
{
    public Transform[] points;
    public float speed = 3;
    public UnityEvent<Transform> onEnterEndPoint = new UnityEvent<Transform>();

    private int _currentPoint;

    void Update()
    {
        Transform point = points[_currentPoint];
        Vector3 toPoint = point.position - transform.position;
        // At speed 3 and 1/60 s a frame, the object snaps onto a point once it is within 0.05
        // units.
        if (toPoint.magnitude > speed * Time.deltaTime)
        {
            transform.position = transform.position + toPoint.normalized * speed * Time.deltaTime;
            return;
        }

        transform.position = point.position;
        _currentPoint++;
        if (_currentPoint == points.Length)
        {
            // Disabling stops Update, which would otherwise index past the end of the array.
            enabled = false;
            onEnterEndPoint.Invoke(point);
        }
    }
}
