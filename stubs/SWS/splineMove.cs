// Stand-in for Simple Waypoint System's splineMove: walks its object along a PathManager's waypoints
// at speed units a second in Update, invoking events[i] on reaching waypoint i; at the end it stops,
// or with loopType loop goes round again (closeLoop walking back to waypoint 0 first).
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public enum LoopType { none, loop }

        public PathManager pathContainer;
        public float speed = 5f;
        public LoopType loopType = LoopType.none;
        public PathType pathType = PathType.CatmullRom;
        public bool closeLoop;
        public List<UnityEvent> events = new List<UnityEvent>();

        /// <summary>One walk of a path (not serialized, so a clone does not walk).</summary>
        sealed class Walk
        {
            public int next;
            public bool begun, jump, paused;
            public float speed, pausedUntil;
        }

        Walk walk;

        /// <summary>Takes the path, gives it one event a waypoint, puts the object on waypoint 0 and walks from the next frame's Update at speed.</summary>
        public void SetPath(PathManager newPath)
        {
            pathContainer = newPath;
            walk = null;
            if (newPath == null) return;
            int count = newPath.GetWaypointCount();
            while (events.Count < count) events.Add(new UnityEvent());
            if (count == 0) return;
            transform.position = newPath.GetWaypoint(0);
            walk = new Walk { speed = speed };
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
            if (walk != null) walk.speed = value;
        }

        /// <summary>Halts the walk; with seconds above 0 it goes on by itself after them (scaled time).</summary>
        public void Pause(float seconds = 0f)
        {
            if (walk == null) return;
            walk.paused = true;
            walk.pausedUntil = seconds > 0f ? Time.time + seconds : float.PositiveInfinity;
        }

        public void Stop() => walk = null;

        void Update()
        {
            Walk w = walk;
            if (w == null) return;
            if (w.paused)
            {
                if (Time.time + 1e-4f < w.pausedUntil) return;
                w.paused = false;
            }
            int count = pathContainer == null ? 0 : pathContainer.GetWaypointCount();
            if (w.next >= count)
            {
                walk = null;
                return;
            }
            float distance = w.speed * Time.deltaTime;
            bool Going() => walk == w && !w.paused && isActiveAndEnabled && pathContainer != null && w.next < pathContainer.GetWaypointCount();
            if (!w.begun)
            {
                w.begun = true;
                transform.position = pathContainer.GetWaypoint(0);
                Reach(w);
            }
            // At most one round a frame, so a path of zero length cannot spin forever.
            for (int reached = 0; reached <= count && Going(); reached++)
            {
                Vector3 target = pathContainer.GetWaypoint(w.next), position = transform.position;
                float gap = w.jump ? 0f : Vector3.Distance(position, target);
                if (gap > distance + 1e-4f)
                {
                    transform.position = Vector3.MoveTowards(position, target, distance);
                    return;
                }
                distance = System.Math.Max(0f, distance - gap);
                transform.position = target;
                Reach(w);
            }
        }

        /// <summary>At waypoint w.next: chooses the one after (or ends the walk), then invokes the waypoint's event.</summary>
        void Reach(Walk w)
        {
            int index = w.next, count = pathContainer.GetWaypointCount();
            w.jump = false;
            if (index < count - 1) w.next = index + 1;
            else if (loopType == LoopType.loop)
            {
                w.next = 0;
                w.jump = !closeLoop;
            }
            else walk = null;
            if (index < events.Count) events[index]?.Invoke();
        }
    }
}
