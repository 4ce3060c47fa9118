/*
 * Jitters the object around the position it had at Start for a set time. The most recently started
 * instance is exposed through the static Instance.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance;

    Vector3 initialPosition;
    bool isShaking;
    float _amplitude = 0.1f;

    void Start()
    {
        Instance = this;
        initialPosition = transform.position;
    }

    public void Shake(float amplitude, float duration)
    {
        _amplitude = amplitude;
        isShaking = true;
        // CancelInvoke drops any pending stop, so a new shake always lasts its full duration from
        // this call.
        CancelInvoke();
		Invoke ("StopShaking", duration);
    }

    public void StopShaking()
    {
        isShaking = false;
	}

    void FixedUpdate()
    {
        if (isShaking)
        {
            transform.position = initialPosition + Random.insideUnitSphere * _amplitude;
        }
        else
        {
            transform.position = initialPosition;
        }
    }
}
