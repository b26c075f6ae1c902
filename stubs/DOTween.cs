// Stand-in for the DOTween plugin (DG.Tweening): a small tween engine written from this project's calls.
// The host drives it: DOTween.Update once a frame (scaled and unscaled delta), DOTween.Clear when the scene empties.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);

    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }
    /// <summary>
    /// DOTween also defines Verbose, which this enum lacks.
    /// </summary>
    public enum LogBehaviour { Default, ErrorsOnly }

    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();

        // Nothing to set up here: tweens are never recycled and safe mode is always on.
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour){
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration){
            return new Tweener(() => new Vector3(getter(), 0, 0), v => setter(v.x), new Vector3(endValue, 0, 0), duration);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration){
            return new Tweener(getter, setter, endValue, duration);
        }

        public static Sequence Sequence(){
            return new Sequence();
        }

        internal static void Add(Tween t){
            tweens.Add(t);
        }

        // Advances every live tween by its delta. Tweens made meanwhile start next time. An exception
        // thrown by a tween (its setter or a callback) kills that tween and is reported by the host.
        internal static void Update(float scaledDelta, float unscaledDelta){
            Tween[] now = tweens.ToArray();
            for(int i = 0; i < now.Length; i++){
                Tween t = now[i];
                if(t.killed || t.complete || t.owner != null)
                    continue;
                try{
                    t.Goto(t.position + (t.independent ? unscaledDelta : scaledDelta));
                }catch(System.Exception e){
                    t.killed = true;
                    Host.Report(e, "tween");
                }
            }
            tweens.RemoveAll(IsOver);
        }

        static bool IsOver(Tween t){
            return t.killed || t.complete || t.owner != null;
        }

        internal static void Clear(){
            tweens.Clear();
        }
    }

    public abstract class Tween
    {
        internal float duration;    // one loop
        internal float position;    // time played, 0 .. Duration()
        internal int loops = 1;     // -1 = forever
        internal int stepsDone;
        internal LoopType loopType;
        internal bool relative, independent, started, complete, killed;
        internal AnimationCurve ease;
        internal TweenCallback onStepComplete, onComplete;
        internal Sequence owner;
        internal UnityEngine.Object target;

        internal Tween(float duration){
            this.duration = duration;
            DOTween.Add(this);
        }

        public float Duration(bool includeLoops = true){
            if(!includeLoops)
                return duration;
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        internal abstract void Begin();
        internal abstract void Apply(float f);

        // Puts the tween at time pos and fires the callbacks of the loops it passed.
        internal void Goto(float pos){
            // Safe mode: a tween whose object was destroyed dies quietly.
            if((object)target != null && target == null){
                killed = true;
                return;
            }
            if(!started){
                started = true;
                Begin();
            }
            float full = Duration();
            position = pos < 0 ? 0 : (pos > full ? full : pos);
            bool done = position >= full;
            int loop = done ? loops - 1 : (duration > 0 ? (int)(position / duration) : 0);
            float f = done ? 1 : (duration > 0 ? position / duration - loop : 1);
            if(loopType == LoopType.Yoyo && loop % 2 == 1)
                f = 1 - f;
            // The curve is read at the 0..1 fraction itself, whereas DOTween stretches time to the
            // curve's last key, so a curve whose keys do not end at time 1 eases differently here.
            Apply(ease != null && ease.length > 0 ? ease.Evaluate(f) : f);

            int steps = done ? loops : loop;
            while(stepsDone < steps){
                stepsDone++;
                if(onStepComplete != null)
                    onStepComplete();
            }
            stepsDone = steps;
            if(done && !complete){
                complete = true;
                if(onComplete != null)
                    onComplete();
            }
            complete = done;
        }
    }

    // A tween of one value. Floats travel as the x of a Vector3.
    public class Tweener : Tween
    {
        DOGetter<Vector3> getter;
        DOSetter<Vector3> setter;
        Vector3 start, end;
        internal bool angles;   // Euler angles: without SetRelative they turn the short way

        internal Tweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) : base(duration){
            this.getter = getter;
            this.setter = setter;
            end = endValue;
        }

        internal override void Begin(){
            start = getter();
            if(relative)
                end = start + end;
            else if(angles)
                end = start + new Vector3(Turn(end.x - start.x), Turn(end.y - start.y), Turn(end.z - start.z));
        }

        static float Turn(float d){
            d = d % 360;
            if(d > 180) d -= 360;
            if(d < -180) d += 360;
            return d;
        }

        internal override void Apply(float f){
            setter(start + (end - start) * f);
        }
    }

    // Tweens placed on a timeline; the sequence drives them, they do not run on their own.
    public class Sequence : Tween
    {
        List<Tween> children = new List<Tween>();
        List<float> starts = new List<float>();
        float lastStart;

        internal Sequence() : base(0){
        }

        public Sequence Append(Tween t){
            lastStart = duration;
            return Insert(duration, t);
        }

        public Sequence Join(Tween t){
            return Insert(lastStart, t);
        }

        public Sequence Insert(float atPosition, Tween t){
            t.owner = this;
            children.Add(t);
            starts.Add(atPosition);
            if(atPosition + t.Duration() > duration)
                duration = atPosition + t.Duration();
            return this;
        }

        internal override void Begin(){
        }

        internal override void Apply(float f){
            float time = f * duration;
            for(int i = 0; i < children.Count; i++){
                Tween t = children[i];
                if(t.killed || (!t.started && time < starts[i]))
                    continue;
                t.Goto(time - starts[i]);
            }
        }
    }

    public static class TweenSettings
    {
        public static T SetRelative<T>(this T t) where T : Tween {
            t.relative = true;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween {
            t.ease = curve;
            return t;
        }

        // true: runs on unscaled time, so it goes on while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween {
            t.independent = isIndependentUpdate;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween {
            t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            t.onComplete = action;
            return t;
        }

        // Killing a tween that was never made does nothing (callers stop tweens they may not have started).
        public static void Kill(this Tween t){
            // This only marks the tween. Unlike DOTween's Kill, it takes no complete argument, so
            // a killed tween never jumps to its end value first.
            if(t != null)
                t.killed = true;
        }
    }

    public static class TweenShortcuts
    {
        static Tweener On(UnityEngine.Object target, Tweener t){
            t.target = target;
            return t;
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration){
            return On(t, DOTween.To(() => t.position, v => t.position = v, endValue, duration));
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration){
            return On(t, DOTween.To(() => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, endValue, duration));
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration){
            return On(t, DOTween.To(() => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration));
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast){
            Tweener tw = On(t, DOTween.To(() => t.eulerAngles, v => t.eulerAngles = v, endValue, duration));
            tw.angles = true;
            return tw;
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration){
            return On(t, DOTween.To(() => t.localScale.y, y => { Vector3 s = t.localScale; s.y = y; t.localScale = s; }, endValue, duration));
        }

        public static Tweener DOFillAmount(this Image image, float endValue, float duration){
            return On(image, DOTween.To(() => image.fillAmount, v => image.fillAmount = v, endValue, duration));
        }

        public static Tweener DOFade(this Image image, float endValue, float duration){
            return On(image, DOTween.To(() => image.color.a, a => { Color c = image.color; c.a = a; image.color = c; }, endValue, duration));
        }

        public static Tweener DOIntensity(this Light light, float endValue, float duration){
            return On(light, DOTween.To(() => light.intensity, v => light.intensity = v, endValue, duration));
        }
    }
}
