// Stand-in for DOTween: tweens that move their value over the player loop's time with the eases the game
// uses, loops, callbacks, kills, sequences of joined tweens, and a Task that ends when a tween completes
// or is killed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InOutQuad,
        InOutSine,
        OutBack,
        InBack,
        OutQuart
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal Sequence parent;
        internal bool finished;
        private float elapsed;
        private TaskCompletionSource<bool> completion;

        internal bool Waited => completion != null && !completion.Task.IsCompleted;

        public void Kill(bool complete = false)
        {
            if (finished)
                return;

            if (complete)
            {
                Apply(loops < 0 ? 1f : EndPosition());
                finished = true;
                Call(onComplete);
            }

            Finish();
        }

        public Task AsyncWaitForCompletion()
        {
            if (completion == null)
            {
                completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

                if (finished)
                    completion.TrySetResult(true);
            }

            return completion.Task;
        }

        internal void Finish()
        {
            finished = true;
            completion?.TrySetResult(true);
        }

        private float EndPosition()
        {
            return loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f;
        }

        /// <summary>
        /// Advances by deltaTime; returns false once the tween has completed.
        /// </summary>
        internal bool Step(float deltaTime)
        {
            if (finished)
                return false;

            elapsed += deltaTime;

            int loop = duration <= 0f ? Math.Max(loops, 1) - 1 : (int)(elapsed / duration);
            bool done = loops >= 0 && loop >= loops;
            float position;

            if (done)
            {
                position = EndPosition();
            }
            else
            {
                position = duration <= 0f ? 1f : (elapsed - loop * duration) / duration;

                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                    position = 1f - position;
            }

            Apply(position);
            Call(onUpdate);

            if (!done)
                return true;

            finished = true;
            Call(onComplete);
            Finish();
            return false;
        }

        internal abstract void Apply(float position);

        private static void Call(TweenCallback callback)
        {
            if (callback != null)
                PlayerLoop.Run(() => callback());
        }
    }

    public class Tweener : Tween
    {
        private readonly Action<float> setter;

        internal Tweener(object target, float duration, Action<float> setter)
        {
            this.target = target;
            this.duration = duration;
            this.setter = setter;
            TweenEngine.Add(this);
        }

        internal override void Apply(float position)
        {
            setter(EaseFunctions.Evaluate(ease, position));
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> joined = new List<Tween>();

        internal Sequence()
        {
            ease = Ease.Linear;
            TweenEngine.Add(this);
        }

        public Sequence Join(Tween tween)
        {
            tween.parent = this;
            joined.Add(tween);
            duration = Math.Max(duration, tween.duration * Math.Max(tween.loops, 1));
            return this;
        }

        internal override void Apply(float position)
        {
            float time = position * duration;

            foreach (Tween tween in joined)
            {
                if (tween.finished)
                    continue;

                float length = tween.duration * Math.Max(tween.loops, 1);

                if (time >= length)
                {
                    tween.Kill(true);
                    continue;
                }

                // A joined tween's Yoyo loops are not reversed here; each loop replays forward
                // from its start. In a DOTween sequence, a nested Yoyo tween plays its loops back
                // and forth.
                tween.Apply(length <= 0f ? 1f : time / tween.duration % 1f);
            }
        }
    }

    internal static class EaseFunctions
    {
        private const float C1 = 1.70158f;
        private const float C3 = C1 + 1f;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 2) / 2f;
                case Ease.InOutSine:
                    return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.OutBack:
                    return 1f + C3 * (float)Math.Pow(t - 1f, 3) + C1 * (float)Math.Pow(t - 1f, 2);
                case Ease.InBack:
                    return C3 * t * t * t - C1 * t * t;
                case Ease.OutQuart:
                    return 1f - (float)Math.Pow(1f - t, 4);
                default:
                    return t;
            }
        }
    }

    internal static class TweenEngine
    {
        private static readonly List<Tween> Tweens = new List<Tween>();

        static TweenEngine()
        {
            PlayerLoop.TweenStep = Step;
            PlayerLoop.TweenWaits = Waits;
            PlayerLoop.TweenReset = Tweens.Clear;
        }

        public static void Add(Tween tween)
        {
            Tweens.Add(tween);
        }

        public static int Kill(object target, bool complete)
        {
            int killed = 0;

            foreach (Tween tween in Tweens.ToArray())
            {
                if (!tween.finished && ReferenceEquals(tween.target, target))
                {
                    tween.Kill(complete);
                    killed++;
                }
            }

            return killed;
        }

        private static int Waits()
        {
            int count = 0;

            foreach (Tween tween in Tweens)
            {
                if (tween.Waited)
                    count++;
            }

            return count;
        }

        private static void Step()
        {
            foreach (Tween tween in Tweens.ToArray())
            {
                if (tween.parent != null)
                    continue;

                tween.Step(UnityEngine.Time.deltaTime);
            }

            Tweens.RemoveAll(tween => tween.finished || (tween.parent != null && tween.parent.finished));
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenEngine.Kill(targetOrId, complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        /// <summary>
        /// Loops of -1 repeat forever.
        /// </summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }

        public static T OnUpdate<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onUpdate = action;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            // Like the other shortcuts here, this reads the start value when the tween is created.
            // DOTween reads it when the tween starts on its first update, so a change made between
            // creation and that frame is overwritten here but kept as the start in DOTween.
            Vector3 start = target.localScale;
            return new Tweener(target, duration, t => target.localScale = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tweener(target, duration, t => target.position = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return new Tweener(target, duration, t => target.localPosition = new Vector3(target.localPosition.x, start + (endValue - start) * t, target.localPosition.z));
        }

        /// <summary>
        /// FastBeyond360 turns through every degree between the two angles, full turns included.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is ignored and the Euler angles are lerped straight from start to
            // end, so Fast behaves like FastBeyond360. In DOTween, Fast takes the shortest way and
            // never turns more than 360 degrees.
            Vector3 start = target.localEulerAngles;
            return new Tweener(target, duration, t => target.localEulerAngles = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = target.anchoredPosition;
            return new Tweener(target, duration, t => target.anchoredPosition = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float start = target.anchoredPosition.x;
            return new Tweener(target, duration, t => target.anchoredPosition = new Vector2(start + (endValue - start) * t, target.anchoredPosition.y));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenEngine.Kill(target, complete);
        }
    }
}
