/*
 * Scales x and y along curve on each Pop call, sampled at twice the elapsed time so half a second
 * covers curve inputs from 0 up to 1.
 */
using UnityEngine;
using System.Collections;

public class ButtonPop : MonoBehaviour {
    public AnimationCurve curve;

    public void Pop() {
        StartCoroutine(PopIt());
    }
    private IEnumerator PopIt() {
        float timer = 0.0f;
        while (timer < 0.5f) {
            transform.localScale = new Vector3(curve.Evaluate(timer * 2), curve.Evaluate(timer * 2), 1.0f);
            timer += Time.deltaTime;
            yield return null;
        }
    }
}
