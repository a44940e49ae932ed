// Stand-in for DOTween (DG.Tweening): only the members that the game's scripts call. Not DOTween's code:
// tweens move their transform linearly over their duration in the engine stand-in's frames, report each
// path waypoint as it is reached and call OnComplete at the end. Ease, look-at and options are kept only.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Easing is ignored here, so every tween moves at constant speed, whereas DOTween eases with
	/// OutQuad by default.
	/// </summary>
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
	public enum Ease { Linear, InQuad, OutQuad }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
	[Flags] public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

	public class DOTweenPath : MonoBehaviour
	{
		public List<Vector3> wps = new List<Vector3>();
	}

	public class Tween
	{
		internal static readonly List<Tween> Running = new List<Tween>();
		readonly Transform target;
		readonly float duration;
		readonly Func<Action<float>> begin;
		Action<float> apply;
		internal float[] marks;
		float delay, elapsed;
		int reached = -1;
		bool paused;
		TweenCallback complete;
		TweenCallback<int> waypointChange;

		// begin is called when the tween starts, after its delay, and returns how to place the target at t in 0..1.
		internal Tween(Transform target, float duration, Func<Action<float>> begin)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			Running.Add(this);
		}

		internal static void UpdateAll(float deltaTime)
		{
			foreach (Tween t in Running.ToArray()) t.Step(deltaTime);
		}

		void Step(float deltaTime)
		{
			if (paused) return;
			if (!target) {
				Running.Remove(this);
				return;
			}
			delay -= deltaTime;
			if (delay > 0) return;
			deltaTime = Math.Min(deltaTime, -delay);
			delay = 0;
			if (apply == null) apply = begin();
			elapsed = Math.Min(duration, elapsed + deltaTime);
			float t = duration > 0 ? elapsed / duration : 1;
			while (marks != null && reached + 1 < marks.Length && marks[reached + 1] <= t) {
				reached++;
				if (waypointChange != null) waypointChange(reached);
				if (paused) {
					t = marks[reached];
					elapsed = t * duration;
					apply(t);
					return;
				}
			}
			apply(t);
			if (t >= 1) {
				Running.Remove(this);
				if (complete != null) complete();
			}
		}

		public Tween Pause() { paused = true; return this; }
		public Tween Play() { paused = false; return this; }
		public Tween SetDelay(float delay) { this.delay = delay; return this; }
		public Tween OnComplete(TweenCallback action) { complete = action; return this; }
		public Tween OnWaypointChange(TweenCallback<int> action) { waypointChange = action; return this; }
		/// <summary>
		/// The flag is ignored and a finished tween is always dropped, whereas in DOTween
		/// SetAutoKill(false) keeps it alive after completion.
		/// </summary>
		public Tween SetAutoKill(bool autoKillOnCompletion) { return this; }
		public Tween SetEase(Ease ease) { return this; }
		public Tween SetLookAt(float lookAhead) { return this; }
		public Tween SetOptions(bool closePath, AxisConstraint lockPosition, AxisConstraint lockRotation) { return this; }
	}

	public static class ShortcutExtensions
	{
		// The path starts where the target stands (waypoint 0) and runs through each point at one speed.
		public static Tween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor = null)
		{
			// pathType, pathMode, resolution and gizmoColor are ignored, so a CatmullRom path runs
			// along straight segments, where DOTween curves through the points.
			Vector3[] points = new Vector3[path.Length + 1];
			float[] at = new float[points.Length];
			Tween tween = null;
			tween = new Tween(target, duration, () => {
				points[0] = target.position;
				Array.Copy(path, 0, points, 1, path.Length);
				for (int i = 1; i < points.Length; i++) at[i] = at[i - 1] + (points[i] - points[i - 1]).magnitude;
				float length = Math.Max(at.Last(), 1e-6f);
				tween.marks = at.Select(d => d / length).ToArray();
				return t => {
					int i = 1;
					while (i < points.Length - 1 && tween.marks[i] < t) i++;
					float span = tween.marks[i] - tween.marks[i - 1];
					target.position = Vector3.Lerp(points[i - 1], points[i], span > 0 ? (t - tween.marks[i - 1]) / span : 1);
				};
			});
			return tween;
		}

		static Tween DOLocalMove(Transform target, float duration, Func<Vector3, Vector3> end)
		{
			return new Tween(target, duration, () => {
				Vector3 from = target.localPosition, to = end(from);
				return t => target.localPosition = Vector3.Lerp(from, to, t);
			});
		}

		/// <summary>
		/// snapping is ignored, whereas DOTween rounds the values to whole numbers when it is true.
		/// </summary>
		public static Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping)
		{
			return DOLocalMove(target, duration, v => new Vector3(endValue, v.y, v.z));
		}

		public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping)
		{
			return DOLocalMove(target, duration, v => new Vector3(v.x, endValue, v.z));
		}

		// The rotation is set at the end.
		public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			// This sets the world rotation, whereas DOTween's DOLocalRotate turns the local
			// rotation over the whole duration.
			return new Tween(target, duration, () => t => {
				if (t >= 1) target.rotation = Quaternion.Euler(endValue.x, endValue.y, endValue.z);
			});
		}
	}
}
