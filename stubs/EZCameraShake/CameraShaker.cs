/*
 * Stands in for the camera-shake asset, which no registry serves: a behaviour on the camera.
 * ShakeOnce moves the camera by random offsets up to the magnitude, growing over fadeInTime and
 * dying over fadeOutTime, then puts it back where it was; roughness is not modelled.
 */
using System.Collections;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        void Awake()
        {
            Instance = this;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            StartCoroutine(Shake(magnitude, fadeInTime, fadeOutTime));
        }

        IEnumerator Shake(float magnitude, float fadeInTime, float fadeOutTime)
        {
            Vector3 rest = transform.localPosition;
            for (float t = 0; t < fadeInTime + fadeOutTime; t += Time.deltaTime)
            {
                float strength = magnitude * (t < fadeInTime ? t / fadeInTime : 1 - (t - fadeInTime) / fadeOutTime);
                transform.localPosition = rest + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * strength;
                yield return null;
            }
            transform.localPosition = rest;
        }
    }
}
