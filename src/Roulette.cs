using UnityEngine;

/// <summary>
/// The prize wheel's button and its celebration once the wheel comes to rest.
/// </summary>
public class Roulette : MonoBehaviour
{
    public static Roulette Instance;
    public ParticleSystem celebration;
    public AudioClip celebrationSound;

    private bool celebrated;
    private float celebratedTarget;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// WheelTurner calls this every frame once stopped; a stop is celebrated once, known by its
    /// target rotation.
    /// </summary>
    public void CelebrateWithWheelEnd()
    {
        float target = WheelTurner.Instance.targetRotation;
        if (celebrated && target == celebratedTarget)
            return;
        celebrated = true;
        celebratedTarget = target;

        if (celebration != null)
            celebration.Play();
        if (celebrationSound != null)
            AudioSource.PlayClipAtPoint(celebrationSound, transform.position);
        Debug.Log("The wheel stopped at " + Mathf.Round(target % 360) + " degrees.");
    }

    public void Spin()
    {
        // The prizes sit 45 degrees apart.
        WheelTurner.Instance.StopRotationAtAngle(45 * Random.Range(0, 8));
    }
}
