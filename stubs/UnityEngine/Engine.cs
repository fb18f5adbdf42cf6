// Stand-in for the Unity player loop: simulated time, the MonoBehaviour messages of each frame and
// coroutines. The host (example/) calls Engine.RunFrames to play frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly Queue<Action> nextFrame = new Queue<Action>();

        public static int frameCount { get; private set; }

        /// <summary>The scene's root objects, in creation order.</summary>
        public static GameObject[] Roots
        {
            get { return roots.ToArray(); }
        }

        /// <summary>Runs the action at the start of the next frame, as a message from the device would arrive.</summary>
        public static void RunNextFrame(Action action)
        {
            nextFrame.Enqueue(action);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                runFrame();
            }
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames(Mathf.CeilToInt(seconds / FrameTime));
        }

        private static void runFrame()
        {
            int pending = nextFrame.Count;
            for (int i = 0; i < pending; i++)
            {
                nextFrame.Dequeue()();
            }
            behaviours.RemoveAll(b => b.destroyed);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.isRunning)
                {
                    mb.started = true;
                    mb.invokeMessage("Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, before Update; Unity runs it zero or
            // more times a frame on its own fixed timestep.
            message("FixedUpdate");
            resume(typeof(WaitForFixedUpdate));
            message("Update");
            resume(null);
            message("LateUpdate");
            resume(typeof(WaitForEndOfFrame));
            frameCount++;
            // Time.time grows by deltaTime and realtimeSinceStartup grows by FrameTime whatever
            // timeScale is; neither reads the real clock, as Unity's clocks do.
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += FrameTime;
        }

        private static void message(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.isRunning)
                {
                    mb.invokeMessage(name);
                }
            }
        }

        private static void resume(Type waitType)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.isWaitingFor(waitType))
                    {
                        co.step();
                    }
                }
            }
        }

        /// <summary>Tells every running behaviour that the app came to the front or went to the background.</summary>
        public static void ApplicationFocus(bool focus)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.isRunning)
                {
                    mb.invokeMessage("OnApplicationFocus", focus);
                }
            }
        }

        /// <summary>Destroys the whole scene (OnDestroy runs) and resets time, as the end of the process would.</summary>
        public static void DestroyScene()
        {
            foreach (GameObject root in roots.ToArray())
            {
                root.destroyTree();
            }
            roots.Clear();
            behaviours.Clear();
            nextFrame.Clear();
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.realtimeSinceStartup = 0f;
            frameCount = 0;
            Input.axes.Clear();
            I2.Loc.LocalizationManager.Reset();
            PlayerPrefs.reload();
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }

        public static float deltaTime
        {
            // This is always 1/60 s times timeScale; in Unity, deltaTime is the measured length of
            // the last frame.
            get { return Engine.FrameTime * timeScale; }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float until;

        public WaitForSeconds(float seconds)
        {
            // The end time is fixed when the object is made, so an instance that is kept and
            // yielded again later is already over; Unity counts from each yield.
            until = Time.time + seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal readonly string methodName;
        private object current;
        private bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            routines.Push(routine);
        }

        internal void stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        /// <summary>True where what the coroutine waits on resumes in this phase and is over.</summary>
        internal bool isWaitingFor(Type phase)
        {
            if (done)
            {
                return false;
            }
            if (current is WaitForFixedUpdate || current is WaitForEndOfFrame)
            {
                return current.GetType() == phase;
            }
            if (phase != null)
            {
                return false;
            }
            if (current is WaitForSeconds wait)
            {
                return Time.time >= wait.until - 0.0001f;
            }
            if (current is Coroutine inner)
            {
                return inner.done;
            }
            if (current is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            return true;
        }

        internal void step()
        {
            while (!done)
            {
                IEnumerator routine = routines.Peek();
                if (!routine.MoveNext())
                {
                    routines.Pop();
                    if (routines.Count == 0)
                    {
                        stop();
                    }
                    continue;
                }
                if (routine.Current is IEnumerator nested && !(nested is CustomYieldInstruction))
                {
                    routines.Push(nested);
                    continue;
                }
                current = routine.Current;
                return;
            }
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }
}
