using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Scripts Triés/Divers/Timers")]
public class Timer : MonoBehaviour
{
	/// <summary>
	/// Numbered timer slots hold the realtimeSinceStartup value when each timer started, and -1
	/// marks one not started. Awake creates 30 slots, so ids run from 0 to 29.
	/// </summary>
	public float[] startedTime;
	
	/// <summary>
	/// This array and timerNames are parallel: timerNames[i] is the name whose start time is
	/// namedTimers[i]. Every append pushes to both so the indexes stay aligned.
	/// </summary>
	private UnityScript.Lang.Array namedTimers;
	private UnityScript.Lang.Array timerNames;
	private bool isEditor;
	
	public virtual void  Awake()
	{
		isEditor = Application.isEditor;
		namedTimers = new UnityScript.Lang.Array();
		timerNames = new UnityScript.Lang.Array();
		startedTime = new float[30];
		for (int i = 0; i < startedTime.Length; i++)
			startedTime[i] = -1;
	}
	
	public virtual void  InitializeTimer(int id)
	{
		if (startedTime[id] == -1)
			startedTime[id] = Time.realtimeSinceStartup;
	}
	
	public virtual void  ForceStartTimer(int id)
	{
		startedTime[id] = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Returns true when the slot was never started or enough time has passed. Example: started at
	/// 10, now 12, wait 5 gives elapsed 2, which is below 5, so the result is false.
	/// </summary>
	public virtual bool  Cooldown(int id, float timeToWait)
	{
		if (startedTime[id] != -1)
		{
			float now = Time.realtimeSinceStartup;
			float timeSinceLastTry;
			timeSinceLastTry = now - startedTime[id];
			if ((timeSinceLastTry < timeToWait))
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Same test as Cooldown(int), except that a slot never started returns false instead of true.
	/// </summary>
	public virtual bool  SafeCooldown(int id, float timeToWait)
	{
		if (startedTime[id] != -1)
		{
			float now = Time.realtimeSinceStartup;
			float timeSinceLastTry;
			timeSinceLastTry = now - startedTime[id];
			if ((timeSinceLastTry < timeToWait))
			{
				return false;
			}
		}
		else
		{
			return false;
		}
		return true;
	}
	
	public virtual bool  IsInit(int id)
	{
		if (startedTime[id] == -1)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	public virtual void  ReinitTimer(int id)
	{
		startedTime[id] = -1;
	}
	
	/// <summary>
	/// Named timers keep their names, so GetTimerID still finds them, but their start time becomes
	/// -1.
	/// </summary>
	public virtual void  OnLevelWasLoaded()
	{
		for (int i = 0; i < startedTime.Length; i++)
			startedTime[i] = -1;
		if ((namedTimers != null))
		{
			for (int i = 0; i < namedTimers.length; i++)
				namedTimers[i] = -1;
		}
	}
	
	public virtual void  Reset(string name)
	{
		InitializeTimer(name);
	}
	
	public virtual void  Rezet(string name)
	{
		InitializeTimer(name);
	}
	
	/// <summary>
	/// Restarts an existing named timer in place, or appends a new name and start time to both
	/// arrays together.
	/// </summary>
	public virtual void  InitializeTimer(string name)
	{
		int id = GetTimerID(name);
		if ((id != -1))
		{
			namedTimers[id] = Time.realtimeSinceStartup;
		}
		else
		{
			namedTimers.push(Time.realtimeSinceStartup);
			timerNames.push(name);
		}
	}
	
	/// <summary>
	/// Stores now minus newValue, so RunningFor returns about newValue right after. Example: now 50
	/// and newValue 3 store 47.
	/// </summary>
	public virtual void  ChangeTimerValue(string name, float newValue)
	{
		int id = GetTimerID(name);
		if ((id != -1))
		{
			namedTimers[id] = (Time.realtimeSinceStartup - newValue);
		}
		else
		{
			namedTimers.push((Time.realtimeSinceStartup - newValue));
			timerNames.push(name);
		}
	}
	
	public virtual int GetTimerID(string name)
	{
		// In the editor, null arrays are rebuilt and seeded with this name at index 0, so the
		// search below returns 0.
		if (((timerNames == null) && isEditor))
		{
			namedTimers = new UnityScript.Lang.Array();
			timerNames = new UnityScript.Lang.Array();
			namedTimers.push(Time.realtimeSinceStartup);
			timerNames.push(name);
		}

		// Linear search that returns the first matching index.
		for (int i = 0; i < timerNames.length; i++)
		{
			if ((RuntimeServices.EqualityOperator(timerNames[i], name)))
			{
				return i;
			}
		}
		return -1;
	}
	
	public virtual void  SetStartTimeTo(string name, float timeStarted)
	{
		int id = GetTimerID(name);
		if ((id == -1))
		{
			InitializeTimer(name);
			id = GetTimerID(name);
		}
		// The value is an absolute realtimeSinceStartup timestamp, not an elapsed time.
		namedTimers[id] = timeStarted;
	}
	
	public virtual float RunningFor(string name)
	{
		int id = GetTimerID(name);
		if ((id != -1))
		{
			float now = Time.realtimeSinceStartup;
			// Array elements are objects, so the subtraction goes through the runtime and is
			// unboxed to float.
			return (RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", now, namedTimers[id])));
		}
		else
		{
			return -1;
		}
	}
	
	/// <summary>
	/// Returns the seconds left, or 0 once the wait is over. Example: wait 5 and elapsed 2 give 3.
	/// An unknown name starts its timer and returns 0.
	/// </summary>
	public virtual float Countdown(string name, float timeToWait)
	{
		int id = GetTimerID(name);
		if ((id != -1))
		{
			float now = Time.realtimeSinceStartup;
			float timeSinceLastTry = (RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", now, namedTimers[id])));
			if ((timeSinceLastTry < timeToWait))
			{
				return timeToWait - timeSinceLastTry;
			}
			return 0;
		}
		else
		{
			InitializeTimer(name);
			return 0;
		}
	}
	
	public virtual bool Cooldown(string name, float timeToWait)
	{
		return Cooldown(name, timeToWait, true);
	}
	
	/// <summary>
	/// An unknown name counts as ready and returns true, and its timer starts only when
	/// initializeIfNotExisting is true.
	/// </summary>
	public virtual bool Cooldown(string name, float timeToWait, bool initializeIfNotExisting)
	{
		int id = GetTimerID(name);
		if ((id != -1))
		{
			float now = Time.realtimeSinceStartup;
			float timeSinceLastTry = (RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", now, namedTimers[id])));
			if ((timeSinceLastTry < timeToWait))
			{
				return false;
			}
		}
		else
		{
			if (initializeIfNotExisting)
			{
				InitializeTimer(name);
			}
			return true;
		}
		return true;
	}
	
	public virtual bool AutomaticCooldown(string name, float timeToWait)
	{
		return AutomaticCooldown(name, timeToWait, true);
	}
	
	/// <summary>
	/// Once the wait has passed, this restarts the timer and returns true, so it gives true at most
	/// once per period. An unknown name starts its timer and returns trueIfNotInit.
	/// </summary>
	public virtual bool AutomaticCooldown(string name, float timeToWait, bool trueIfNotInit)
	{
		int id = GetTimerID(name);
		if ((id != -1))
		{
			float now = Time.realtimeSinceStartup;
			float timeSinceLastTry = (RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", now, namedTimers[id])));
			if (!(timeSinceLastTry < timeToWait))
			{
				InitializeTimer(name);
				return true;
			}
			return false;
		}
		else
		{
			InitializeTimer(name);
			{
                return trueIfNotInit;
            }
		}
	}
    
    public virtual void Main() { }
}
