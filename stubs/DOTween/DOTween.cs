// Stand-in for DOTween: linear tweens in scaled time, advanced by the player loop; duration 0 applies at once.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static void To<T>(UnityEngine.Object target, T start, T end, float duration, Func<T, T, float, T> lerp, Action<T> set)
        {
            float elapsed = 0;
            if (duration <= 0) { set(end); return; }
            PlayerLoop.tweens.Add(() =>
            {
                if (target == null) return true;
                elapsed += Time.deltaTime;
                float k = Math.Min(elapsed / duration, 1);
                set(k >= 1 ? end : lerp(start, end, k));
                return k >= 1;
            });
        }

        static float Lerp(float a, float b, float k) => a + (b - a) * k;
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;

        public static void DOFade(this Graphic g, float alpha, float duration) =>
            To(g, g.color.a, alpha, duration, Lerp, a => g.color.a = a);

        public static void DOColor(this Image image, Color color, float duration) =>
            To(image, image.color, color, duration, Color.Lerp, c => image.color = c);

        /// <summary>
        /// snapping is ignored here; in DOTween true rounds the moved value to whole numbers.
        /// </summary>
        public static void DOLocalMoveY(this Transform t, float y, float duration, bool snapping = false) =>
            To(t, t.localPosition.y, y, duration, Lerp, v => t.localPosition.y = v);

        public static void DOLocalMove(this Transform t, Vector3 position, float duration) =>
            To(t, t.localPosition, position, duration, Lerp, v => t.localPosition = v);

        public static void DOMoveZ(this Transform t, float z, float duration) =>
            To(t, t.position.z, z, duration, Lerp, v => t.position = new Vector3(t.position.x, t.position.y, v));

        public static void DORotate(this Transform t, Vector3 euler, float duration) =>
            To(t, t.rotation, Quaternion.Euler(euler.x, euler.y, euler.z), duration, Quaternion.Lerp, q => t.rotation = q);
    }
}
