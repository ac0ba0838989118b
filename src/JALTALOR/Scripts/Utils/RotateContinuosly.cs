using UnityEngine;

public class RotateContinuosly : MonoBehaviour
{
    public float rotationsPerMinute;

    // Update is called once per frame
    void Update()
    {
        // One turn is 360 degrees, so rpm × 360 / 60 = rpm × 6 degrees per second. For example, 10
        // rpm gives 60°/s about Y.
        transform.Rotate(0, rotationsPerMinute * 6 * Time.deltaTime, 0);
    }
}
