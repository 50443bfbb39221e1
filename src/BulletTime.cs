/*
 * Space switches Time.timeScale between 1 and slowFactor.
 */
using UnityEngine;

public class BulletTime : MonoBehaviour
{
    public float slowFactor = 0.5f;

    // Update is called once per frame
    void Update () {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            if(Time.timeScale == 1.0f)
            {
                Time.timeScale = slowFactor;
            }
            else
            {
                Time.timeScale = 1.0f;
            }

            // The physics step scales with time, so a slowFactor of 0.5 gives a 0.01 s fixed step.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }
	}
}
