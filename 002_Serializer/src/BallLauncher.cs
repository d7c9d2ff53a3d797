using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts balls into play: each queued ball waits hidden at the launcher and is shot out after
/// launchDelay, one after the other, up at a random angle or, after SuddenDeathStart, at a target.
/// </summary>
public class BallLauncher : MonoBehaviour
{
    public float launchDelay = 1f;
    public float launchSpeed = 300f;
    /// <summary>The widest angle from straight up, either way, of an untargeted launch.</summary>
    public float maxAngle = 30f;

    /// <summary>False while a ball waits in the launcher.</summary>
    public bool ballLaunched = true;

    private readonly Queue<GameObject> _queue = new Queue<GameObject>();
    private float _timer;
    private bool _hasTarget;
    private Vector3 _target;

    public void AddToLaunchQueue(GameObject ball)
    {
        if (_queue.Count == 0)
        {
            _timer = launchDelay;
        }
        ball.SetActive(false);
        ball.transform.position = transform.position;
        _queue.Enqueue(ball);
        ballLaunched = false;
    }

    /// <summary>Sudden death: later balls are shot at the target.</summary>
    public void SuddenDeathStart(Vector3 target)
    {
        _hasTarget = true;
        _target = target;
    }

    void Update()
    {
        if (_queue.Count == 0)
        {
            return;
        }
        _timer -= Time.deltaTime;
        if (_timer > 0f)
        {
            return;
        }
        _timer = launchDelay;
        Launch(_queue.Dequeue());
        ballLaunched = _queue.Count == 0;
    }

    private void Launch(GameObject ball)
    {
        if (ball == null)
        {
            return;
        }
        ball.transform.position = transform.position;
        ball.SetActive(true);
        Vector2 direction;
        if (_hasTarget)
        {
            direction = ((Vector2)(_target - transform.position)).normalized;
        }
        else
        {
            float angle = Random.Range(-maxAngle, maxAngle) * Mathf.Deg2Rad;
            direction = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
        }
        Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
        if (body != null)
        {
            body.velocity = direction * launchSpeed;
            body.angularVelocity = 0f;
        }
    }
}
