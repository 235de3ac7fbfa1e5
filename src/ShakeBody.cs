using System.Collections;
using UnityEngine;

/// <summary>Shakes its transform, the camera's body, and puts it back where it was.</summary>
public class ShakeBody : MonoBehaviour
{
    private Vector3 origin;
    private int shaking;

    /// <summary>Up and down by 0.3 each frame for 0.2 s.</summary>
    public void PlayShakeVerticalPower3_2()
    {
        StartCoroutine(Shake(0.3f, 0.2f));
    }

    private IEnumerator Shake(float _power, float _time)
    {
        if (shaking++ == 0)
        {
            origin = transform.position;
        }
        for (float end = Time.time + _time; Time.time < end; _power = -_power)
        {
            transform.position = new Vector3(origin.x, origin.y + _power, origin.z);
            yield return null;
        }
        if (--shaking == 0)
        {
            transform.position = origin;
        }
    }
}
