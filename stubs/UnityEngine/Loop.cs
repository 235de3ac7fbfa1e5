// Stand-in for Unity's player loop and clock: Time, WaitForSeconds (scaled time) and
// WaitForSecondsRealtime (real time). EngineLoop.Run is not Unity API: it is the host's way to run
// frames in real time at a fixed target frame rate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public static class EngineLoop
    {
        public static int targetFrameRate = 60;

        internal static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static float lastFrame = Time.realtimeSinceStartup;

        /// <summary>
        /// Runs frames for the given seconds of real time, or until the condition holds (checked
        /// before each frame). Returns whether the condition held.
        /// </summary>
        public static bool Run(float seconds, Func<bool> until = null)
        {
            float end = Time.realtimeSinceStartup + seconds;
            float next = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < end)
            {
                if (until != null && until()) return true;
                Frame();
                next += 1f / targetFrameRate;
                float wait = next - Time.realtimeSinceStartup;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                else next = Time.realtimeSinceStartup;
            }
            return until != null && until();
        }

        private static void Frame()
        {
            float now = Time.realtimeSinceStartup;
            Time.frameCount++;
            // deltaTime is not capped here. Unity limits it to Time.maximumDeltaTime after a long
            // frame.
            Time.deltaTime = (now - lastFrame) * Time.timeScale;
            Time.time += Time.deltaTime;
            lastFrame = now;

            foreach (var behaviour in starting.ToArray())
            {
                if (behaviour == null) starting.Remove(behaviour);
                else if (behaviour.gameObject.activeSelf)
                {
                    starting.Remove(behaviour);
                    behaviour.Call("Start");
                }
            }

            foreach (var coroutine in coroutines.ToArray())
            {
                float clock = coroutine.realtime ? Time.realtimeSinceStartup : Time.time;
                if (!coroutine.done && clock >= coroutine.resumeAt) Step(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            // An exception thrown by a coroutine leaves Frame and reaches Run's caller. Unity logs
            // it and goes on with the frame.
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                return;
            }
            switch (coroutine.routine.Current)
            {
                case WaitForSeconds wait:
                    coroutine.realtime = false;
                    coroutine.resumeAt = Time.time + wait.seconds;
                    break;
                case WaitForSecondsRealtime wait:
                    coroutine.realtime = true;
                    coroutine.resumeAt = Time.realtimeSinceStartup + wait.seconds;
                    break;
                // Any other yielded value, including a nested Coroutine, resumes next frame here.
                // Unity waits for a yielded Coroutine to finish.
                default:
                    coroutine.realtime = false;
                    coroutine.resumeAt = 0;
                    break;
            }
        }

        internal static void StopCoroutines(Object obj)
        {
            foreach (var coroutine in coroutines)
                if (ReferenceEquals(coroutine.owner, obj) || ReferenceEquals(coroutine.owner.gameObject, obj)) coroutine.done = true;
        }
    }
}
