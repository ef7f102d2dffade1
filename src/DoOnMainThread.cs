/*
 * Runs queued actions on Unity's main thread: any thread enqueues an Action, and LateUpdate
 * invokes them all each frame.
 */
using System.Collections.Concurrent;
using System;
using UnityEngine;

public class DoOnMainThread : MonoBehaviour {
 
    public static readonly ConcurrentQueue<Action> ExecuteOnMainThread = new ConcurrentQueue<Action>();
    

	public void LateUpdate() {
	   Action action;
	   while (ExecuteOnMainThread.TryDequeue(out action)) {
		   action.Invoke();
	   }
	}
}
