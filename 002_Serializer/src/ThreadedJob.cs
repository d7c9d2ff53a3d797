/*
 * Runs ThreadFunction on a new thread so the main thread can poll until it finishes. Run sets the
 * lock-guarded JobDone once ThreadFunction returns. Update then calls OnFinished and returns true,
 * and the WaitFor coroutine yields each frame until that happens.
 */
using UnityEngine;
using System.Collections;
using System.Threading;

public class ThreadedJob
{
	private Thread _thread;
	private bool _jobDone = false;
	private object _lockHandle = new object();

	public bool JobDone
	{
		get
		{
			bool tmp;
			lock (_lockHandle)
			{
				tmp = _jobDone;
			}
			return tmp;
		}
		set
		{
			lock (_lockHandle)
			{
				_jobDone = value;
			}
		}
	}

	public virtual void Start()
	{
		_thread = new Thread(Run);
		_thread.Start();
	}

	public virtual void Abort()
	{
		_thread.Abort();
	}

	protected virtual void ThreadFunction() {}
	protected virtual void OnFinished() {}

	public virtual bool Update()
	{
		if (JobDone)
		{
			OnFinished();
			return true;
		}
		return false;
	}
	public IEnumerator WaitFor()
	{
		while (!Update())
		{
			yield return null;
		}
	}
	private void Run()
	{
		ThreadFunction();
		JobDone = true;
	}
}
