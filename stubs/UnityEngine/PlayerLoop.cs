// Stand-in for Unity's player loop. The host drives it: each frame advances Time by a fixed deltaTime
// (simulated: it never sleeps), runs Start, Update and LateUpdate, the tweens, the awaits that are due
// and then the destroys of the frame. Everything runs on the calling thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static readonly List<(float due, Action callback)> Timers = new List<(float due, Action callback)>();
        private static List<Action> nextFrame = new List<Action>();
        private static readonly FrameSynchronizationContext Context = new FrameSynchronizationContext();

        internal static Action TweenStep;
        internal static Func<int> TweenWaits;
        internal static Action TweenReset;

        /// <summary>
        /// True while an await started by the game has not resumed yet.
        /// </summary>
        public static bool HasPendingWork =>
            Timers.Count > 0 || nextFrame.Count > 0 || Context.Count > 0 || (TweenWaits != null && TweenWaits() > 0);

        /// <summary>
        /// Makes an await on this thread resume inside the loop.
        /// </summary>
        public static void Install()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
                RunFrame();
        }

        public static void RunFrame()
        {
            Install();

            Time.time += Time.deltaTime;

            MonoBehaviour[] behaviours = Behaviours.ToArray();

            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.awoken && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    behaviour.CallMessage("Start");
                }
            }

            // No FixedUpdate, OnGUI or physics step runs in this loop, unlike Unity's frame.
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                    behaviour.CallMessage("Update");
            }

            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                    behaviour.CallMessage("LateUpdate");
            }

            TweenStep?.Invoke();

            List<Action> due = nextFrame;
            nextFrame = new List<Action>();

            for (int i = Timers.Count - 1; i >= 0; i--)
            {
                if (Timers[i].due <= Time.time + 0.0001f)
                {
                    due.Add(Timers[i].callback);
                    Timers.RemoveAt(i);
                }
            }

            foreach (Action callback in due)
                Run(callback);

            Context.Pump();

            Object[] destroyed = DestroyQueue.ToArray();
            DestroyQueue.Clear();

            foreach (Object obj in destroyed)
            {
                if (obj is GameObject gameObject)
                    gameObject.DestroyNow();
                else if (obj is Component component && !component.destroyed)
                    component.gameObject.DestroyComponent(component);
            }
        }

        /// <summary>
        /// Destroys every object and forgets every tween and await, so a new scene starts clean.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in GameObject.All.ToArray())
            {
                if (gameObject.transform.parent == null)
                    gameObject.DestroyNow();
            }

            GameObject.All.Clear();
            Behaviours.Clear();
            DestroyQueue.Clear();
            Timers.Clear();
            nextFrame.Clear();
            Context.Clear();
            TweenReset?.Invoke();
            Gizmos.DrawnLines.Clear();
            Time.time = 0f;
            Install();
        }

        internal static void Register(MonoBehaviour behaviour) => Behaviours.Add(behaviour);
        internal static void Unregister(MonoBehaviour behaviour) => Behaviours.Remove(behaviour);
        internal static void QueueDestroy(Object obj) => DestroyQueue.Add(obj);
        internal static void AtNextFrame(Action callback) => nextFrame.Add(callback);
        internal static void After(float seconds, Action callback) => Timers.Add((Time.time + seconds, callback));

        /// <summary>
        /// Runs a callback of the game's; an exception is logged as Unity logs it and the loop goes on.
        /// </summary>
        internal static void Run(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        private sealed class FrameSynchronizationContext : SynchronizationContext
        {
            private readonly Queue<(SendOrPostCallback callback, object state)> queue = new Queue<(SendOrPostCallback callback, object state)>();

            public int Count
            {
                get
                {
                    lock (queue)
                        return queue.Count;
                }
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (queue)
                    queue.Enqueue((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                d(state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            public void Clear()
            {
                lock (queue)
                    queue.Clear();
            }

            public void Pump()
            {
                // Continuations posted while pumping run in this same pass, up to the cap; Unity's
                // synchronization context runs only the work queued when its pass began and leaves
                // later posts for the next frame.
                for (int i = 0; i < 100000; i++)
                {
                    (SendOrPostCallback callback, object state) item;

                    lock (queue)
                    {
                        if (queue.Count == 0)
                            return;

                        item = queue.Dequeue();
                    }

                    Run(() => item.callback(item.state));
                }
            }
        }
    }
}
