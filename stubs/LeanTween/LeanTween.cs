// Stand-in for LeanTween: delayedCall runs its callback once the scaled time has passed, on Engine.Step.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static readonly List<(float due, Action callback)> calls = new List<(float, Action)>();

    static LeanTween()
    {
        Engine.Updating += () =>
        {
            foreach (var call in calls.FindAll(c => c.due <= Time.time + 1e-4f))
            {
                calls.Remove(call);
                call.callback();
            }
        };
        Engine.Resetting += calls.Clear;
    }

    public static void delayedCall(float delayTime, Action callback) => calls.Add((Time.time + delayTime, callback));
}
