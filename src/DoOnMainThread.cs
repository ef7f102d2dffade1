using System.Collections.Generic;
using System;
using UnityEngine;

public class DoOnMainThread : MonoBehaviour {
 
    /// <summary>
    /// Actions queued here run one after another in LateUpdate, emptying the queue each frame.
    /// </summary>
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();
    

	public void LateUpdate() {
	   while (ExecuteOnMainThread.Count > 0) {
		   ExecuteOnMainThread.Dequeue().Invoke();
	   }
	}
}
