/*
 * Holds an animation curve and a private helper that slides a transform between two positions over
 * a given duration, with the curve shaping the progress. Start and Update have empty bodies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PannelSolutionScene : MonoBehaviour
{
    [SerializeField] private AnimationCurve curve;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Move( 
        Transform target, 
        Vector3 startPosition, 
        Vector3 endPosition, 
        float duration, 
        AnimationCurve curve)
    {
        // This local coroutine reports progress as elapsed time divided by duration. It starts at
        // 0 and ends with an exact 1, so the target lands on endPosition even when the last frame
        // overshoots the duration.
        IEnumerator Animation(float duration, System.Action<float> callback)
        {
            float time = 0f;
            callback(0f);

            while (time < duration)
            {
                time += Time.deltaTime;
                callback(time / duration);
                yield return new WaitForEndOfFrame();
            }
            callback(1f);
        }

        // The coroutine runs on the first MonoBehaviour found on the target; if there is none, the
        // null-conditional skips the call and nothing moves.
        target.GetComponent<MonoBehaviour>()?.StartCoroutine(Animation(duration, delta =>
        {
            target.transform.position = Vector3.Lerp(startPosition, endPosition, curve.Evaluate(delta));
        }));
    }

}
