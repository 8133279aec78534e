// Stand-in for DOTween (DG.Tweening), which no registry serves: linear moves of a transform that a hidden
// behaviour advances by Time.deltaTime each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    public enum Ease { Linear }

    public delegate void TweenCallback();

    public class TransformTween {
        internal Transform _target;
        internal int _axis; // -1 all, 0 x, 1 y
        internal Vector3 _start;
        internal Vector3 _end;
        internal float _duration;
        internal float _elapsed;
        internal bool _paused;
        internal TweenCallback _onComplete;

        /// <summary>
        /// The ease is ignored and motion stays linear, whereas DOTween's SetEase changes the
        /// easing curve.
        /// </summary>
        public TransformTween SetEase(Ease ease) => this;

        public TransformTween OnComplete(TweenCallback action) {
            _onComplete = action;
            return this;
        }
    }

    public static class TransformTweening {
        /// <summary>
        /// snapping is ignored, whereas in DOTween true rounds the tweened values to whole numbers.
        /// </summary>
        public static TransformTween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => Add(target, -1, endValue, duration);
        public static TransformTween DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) => Add(target, 0, new Vector3(endValue, 0), duration);
        public static TransformTween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Add(target, 1, new Vector3(0, endValue), duration);

        public static void DOKill(this Transform target) => TweenRunner.Tweens.RemoveAll(t => t._target == target);
        public static void DOPause(this Transform target) => TweenRunner.Tweens.ForEach(t => t._paused |= t._target == target);
        public static void DOPlay(this Transform target) => TweenRunner.Tweens.ForEach(t => t._paused &= t._target != target);

        static TransformTween Add(Transform target, int axis, Vector3 end, float duration) {
            var tween = new TransformTween { _target = target, _axis = axis, _start = target.position, _end = end, _duration = duration };
            TweenRunner.Tweens.Add(tween);
            return tween;
        }
    }

    class TweenRunner : MonoBehaviour {
        static TweenRunner _instance;
        readonly List<TransformTween> _tweens = new List<TransformTween>();

        internal static List<TransformTween> Tweens {
            get {
                if (_instance == null) _instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                return _instance._tweens;
            }
        }

        void Update() {
            foreach (TransformTween t in _tweens.ToArray()) {
                if (t._target == null) _tweens.Remove(t);
                if (t._paused || !_tweens.Contains(t)) continue;
                t._elapsed += Time.deltaTime;
                bool done = t._elapsed >= t._duration - 1e-4f;
                float k = done ? 1 : t._elapsed / t._duration;
                Vector3 p = t._target.position;
                if (t._axis != 1) p.x = t._start.x + (t._end.x - t._start.x) * k;
                if (t._axis != 0) p.y = t._start.y + (t._end.y - t._start.y) * k;
                if (t._axis == -1) p.z = t._start.z + (t._end.z - t._start.z) * k;
                t._target.position = p;
                if (done) {
                    _tweens.Remove(t);
                    t._onComplete?.Invoke();
                }
            }
        }
    }
}
