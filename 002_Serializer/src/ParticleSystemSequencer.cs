using System.Collections;
using UnityEngine;

/// <summary>
/// Phases overlap: each phase starts the next before its own fade-out (z) wait, so the outgoing and
/// incoming systems play together. With _startTimes (1, 2, 0.5), idle activates after 3 s and start
/// deactivates at 3.5 s.
/// </summary>
public class ParticleSystemSequencer : MonoBehaviour {

	[SerializeField]
	ParticleSystem _start;
	public Vector3 _startTimes = Vector3.one; //x = start particles fade in, y = start particles persistence, z = start particles fully faded
	[SerializeField]
	ParticleSystem _idle;
	public Vector3 _idleTimes = Vector3.one;//x = fade in, y = persistence, z = fade out
	[SerializeField]
	ParticleSystem _exit;
	public Vector3 _exitTimes = Vector3.one; //x = exit particles fade in, y = exit particles persistence, z = exit particles fully faded
	[SerializeField]
	bool _idleLoops = true;
	[SerializeField]
	bool StartOnEnable; //if true, starts effects when enabled

	private Vector3 stime = Vector3.one; //stolen copy of _starttimes
	private Vector3 itime = Vector3.one;//stolen copy of _idleTimes
	private Vector3 etime = Vector3.one; //stolen copy of _exittimes
	bool exitNow = false; //feed idle loop boolean

	//react to OnEnable to enable effect(useful for pooled objects)
	void OnEnable () {
		if (StartOnEnable)
		{ 
			StartNow();
		}
	}

	//allow external scripts to trigger effect sequnce
	public void ExitNow()
	{ 
		exitNow = true;
	}

//allow external scripts to trigger effect sequence start
	public void StartNow()
	{ 
		//reset idle loop boolean, in case of incomplete sequences
		exitNow = false;
		//turn off all particle systems, since start of sequence
		if(_idle != null)
			_idle.gameObject.SetActive(false);
        
		if(_start != null)
			_start.gameObject.SetActive(false);
        
		if(_exit != null)
			_exit.gameObject.SetActive(false); 

		// Vector3 is a struct, so these are copies; inspector edits during a run apply only from
		// the next StartNow.
		stime = _startTimes;
		itime = _idleTimes;
		etime = _exitTimes;
        
		StartCoroutine(StartEffect());
	}

	IEnumerator StartEffect()
	{ 
		float f = 0f;
		//activate start particle systems
		_start.gameObject.SetActive(true);
		//allow time to fade in, without affecting start time
		while(f < stime.x)
		{ 
			f += Time.deltaTime;
			yield return null;
		}
		//wait for start loop to complete
		f = 0f;
		while(f < stime.y)
		{ 
			f += Time.deltaTime;
			yield return null;
		}
		//move onto idle loop coroutine, if idle has no loop or exit isn't called, the idle loop will also act as the exit(which holds it)
		f = 0f;
		StartCoroutine(IdleEffect());
		//allow time to fade out, adjust the time to fit the appropriate transition
		while(f < stime.z)
		{
			f += Time.deltaTime;
			yield return null;
		}
		_start.gameObject.SetActive(false);
	}

	IEnumerator IdleEffect()
	{ 
		float f = 0f;
		//activate idle particle systems
		_idle.gameObject.SetActive(true);
		//allow time to fade in, without affecting start time
		while(f < itime.x)
		{ 
			f += Time.deltaTime;
			yield return null;
		}
		//wait for idle loop to complete
		f = 0f;
		// Persistence is cut short only when _idleLoops is false and ExitNow has been called; with
		// _idleLoops true the full itime.y always elapses.
		while(f < itime.y && (_idleLoops||(!exitNow)) ) //gets in the way of OnEnable start behaviors...
		{ 
			f += Time.deltaTime;
			yield return null;
		}
		f = 0f;
		StartCoroutine(ExitEffect());
		//allow time to fade out, adjust the time to fit the appropriate transition
		while(f < itime.z)
		{
			f += Time.deltaTime;
			yield return null;
		}
		_idle.gameObject.SetActive(false);
	}

	IEnumerator ExitEffect()
	{ 
		float f = 0f;
		//activate exit particle systems
		_exit.gameObject.SetActive(true);
		//allow time to fade in, without affecting start time
		while(f < etime.x)
		{ 
			f += Time.deltaTime;
			yield return null;
		}
		//wait for exit loop to complete
		f = 0f;
		while(f < etime.y)
		{ 
			f += Time.deltaTime;
			yield return null;
		}
		f = 0f;
		//allow time to fade out, adjust the time to fit the appropriate transition
		while(f < etime.z)
		{
			f += Time.deltaTime;
			yield return null;
		}
		_exit.gameObject.SetActive(false);
	}
}
