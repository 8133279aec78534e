// Stand-in for Unity's rendering, animation and audio components (UnityEngine): they keep their values,
// nothing is drawn or heard.
using System;

namespace UnityEngine {
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
    }

    public class MeshRenderer : Component {
        public int sortingOrder;
    }

    public class TextMesh : Component {
        public string text;
    }

    public class AudioSource : Behaviour {
        public void Stop() { }
        /// <summary>
        /// These do nothing here, while Unity's Stop halts the clip and PlayOneShot plays it once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour {
        string _state;

        public void Play(string stateName) => _state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { _name = _state };
    }

    public struct AnimatorStateInfo {
        internal string _name;

        public bool IsName(string name) => _name == name;
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour {
        public Camera worldCamera;
    }

    // Screen coordinates are canvas coordinates.
    public static class RectTransformUtility {
        /// <summary>
        /// The camera is ignored here and the point is only offset from the rect's position, while
        /// Unity projects the point through the camera.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) {
            Vector2 d = screenPoint - (Vector2)rect.position;
            return Math.Abs(d.x) <= rect.sizeDelta.x / 2 && Math.Abs(d.y) <= rect.sizeDelta.y / 2;
        }
    }
}
