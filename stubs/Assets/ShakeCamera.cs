// Stand-in for the camera shake script: DoShake jitters the local position for half a second, then puts it back.
using System.Collections;
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    const float Duration = 0.5f;

    public float shakeIntensity = 0.1f;
    public bool isShakeRunning;
    float remaining;
    Vector3 rest;
    Coroutine shake;

    /// <summary>Starts a shake, or restarts the half second of the one running.</summary>
    public void DoShake()
    {
        remaining = Duration;
        if (isShakeRunning) return;
        isShakeRunning = true;
        rest = transform.localPosition;
        shake = StartCoroutine(Shaking());
        if (shake == null) isShakeRunning = false;
    }

    IEnumerator Shaking()
    {
        while (remaining > 0)
        {
            transform.localPosition = rest + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * shakeIntensity;
            remaining -= Time.deltaTime;
            yield return null;
        }
        Settle();
    }

    void OnDisable()
    {
        if (!isShakeRunning) return;
        StopCoroutine(shake);
        Settle();
    }

    void Settle()
    {
        transform.localPosition = rest;
        isShakeRunning = false;
    }
}
