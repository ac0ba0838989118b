/*
 * Bobs the object along a sine wave about its starting local position: amplitude 0.25 and period 2
 * move it ±0.25 units every 2 seconds.
 */
using UnityEngine;

public class OccilatePosition : MonoBehaviour
{
    public float amplitude = 0.25f;
    public float period = 2f;

    private Vector3 origin;

    private void Start()
    {
        origin = transform.localPosition;
    }

    private void Update()
    {
        transform.localPosition = origin + Vector3.up * amplitude * Mathf.Sin(2f * Mathf.PI * Time.time / period);
    }
}
