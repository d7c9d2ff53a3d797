/*
 * Keeps the Animator's starting speed so it can be put back when the object is enabled again, or
 * after a pause that freezes the Animator for a span of real time.
 */
using System.Collections;
using UnityEngine;

public class AnimationUtilities : MonoBehaviour
{
    private Animator _animator;
    private float _speed;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _speed = _animator.speed;
    }

    private void OnEnable()
    {
        _animator.speed = _speed;
    }

    private IEnumerator PauseAnimation( float pauseDuration )
    {
        _animator.speed = 0;
        // The wait uses unscaled real time, so the pause lasts its full duration even when
        // Time.timeScale is zero.
        yield return StartCoroutine( CoroutineUtils.WaitForUnscaledSeconds(pauseDuration) );
        _animator.speed = _speed;
    }

    private void InactivateObject()
    {
        gameObject.SetActive( false );
    }
}
