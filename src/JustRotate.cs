/*
 * Spins this object about its local z axis at rotateRate degrees per second, timed by either real
 * time or scaled game time.
 */
using UnityEngine;

public class JustRotate : MonoBehaviour
{
    public float rotateRate = 30F;
    public bool useRealTime = true;
    private float currentAngle = 0F;
    private Transform myTransform;
    private float lastRealTime;
    private float deltaT;

    void Start()
    {
        myTransform = transform;
        lastRealTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (useRealTime)
        {
            // Real time ignores Time.timeScale, so the spin continues while the game is paused.
            deltaT = Time.realtimeSinceStartup - lastRealTime;
            lastRealTime = Time.realtimeSinceStartup;

            currentAngle += rotateRate * deltaT;
        }
        else
        {
            currentAngle += rotateRate * Time.deltaTime;
        }

        myTransform.localRotation = Quaternion.Euler(0, 0, currentAngle);
    }

}
