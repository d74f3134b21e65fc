// Stand-in for DOTween (DG.Tweening), as the thrown bomb uses it: Transform.DOPath moves the transform along a path
// over `duration` seconds on the frame loop (after the scripts' Update, from the frame after DOPath), at an even speed along the path, the time
// shaped by the ease (SetEase; OutQuad unless set). The path starts at the transform's position when DOPath is
// called, then goes through the given points: straight lines (PathType.Linear) or a Catmull-Rom curve through them
// (PathType.CatmullRom, ends extended by mirroring); `resolution` is the number of pieces per segment used to measure
// its length. A tween whose transform is destroyed is dropped (DOTween's safe mode). Orientation is not changed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum PathType
	{
		Linear,
		CatmullRom
	}

	public enum PathMode
	{
		Full3D
	}

	public enum Ease
	{
		OutQuad,
		InOutSine
	}

	public abstract class Tween
	{
		static readonly List<Tween> mActive = new List<Tween>();
		static bool mHooked;

		internal Ease ease = Ease.OutQuad;
		internal float duration;
		float mElapsed;
		int mStartFrame;

		internal static void Play(Tween t)
		{
			if (!mHooked)
			{
				mHooked = true;
				Engine.Tick += TickAll;
				Engine.Resetting += delegate { mActive.Clear(); };
			}
			t.mStartFrame = Time.frameCount;
			mActive.Add(t);
		}

		static void TickAll()
		{
			foreach (Tween t in mActive.ToArray())
			{
				if (!t.IsAlive())
				{
					mActive.Remove(t);
					continue;
				}
				if (t.mStartFrame == Time.frameCount) continue;
				t.mElapsed += Time.deltaTime;
				float f = t.duration > 0f ? Math.Min(t.mElapsed / t.duration, 1f) : 1f;
				try
				{
					t.Apply(Evaluate(t.ease, f));
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				if (f >= 1f) mActive.Remove(t);
			}
		}

		static float Evaluate(Ease ease, float t)
		{
			if (ease == Ease.InOutSine) return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
			return -t * (t - 2f);
		}

		internal abstract bool IsAlive();

		internal abstract void Apply(float position);
	}

	public abstract class Tweener : Tween
	{
	}

	// A transform moved along a path, at an even speed by the path's measured length.
	sealed class PathTweener : Tweener
	{
		readonly Transform mTarget;
		readonly List<Vector3> mPoints;        // measured points along the path
		readonly List<float> mLengths;         // path length up to each measured point

		public PathTweener(Transform target, Vector3[] path, float duration, PathType type, int resolution)
		{
			mTarget = target;
			this.duration = duration;
			List<Vector3> wps = new List<Vector3> { target.position };
			wps.AddRange(path);
			int pieces = type == PathType.Linear ? 1 : Math.Max(1, resolution);
			mPoints = new List<Vector3> { wps[0] };
			mLengths = new List<float> { 0f };
			for (int s = 0; s + 1 < wps.Count; s++)
			{
				for (int k = 1; k <= pieces; k++)
				{
					float u = (float)k / pieces;
					Vector3 p = type == PathType.Linear ? Vector3.Lerp(wps[s], wps[s + 1], u) : CatmullRom(wps, s, u);
					mLengths.Add(mLengths[mLengths.Count - 1] + Vector3.Distance(mPoints[mPoints.Count - 1], p));
					mPoints.Add(p);
				}
			}
		}

		// The point at u (0..1) of the curve's segment from wps[s] to wps[s + 1].
		static Vector3 CatmullRom(List<Vector3> wps, int s, float u)
		{
			Vector3 p1 = wps[s], p2 = wps[s + 1];
			Vector3 p0 = s > 0 ? wps[s - 1] : p1 + (p1 - p2);
			Vector3 p3 = s + 2 < wps.Count ? wps[s + 2] : p2 + (p2 - p1);
			float u2 = u * u, u3 = u2 * u;
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
		}

		internal override bool IsAlive() { return mTarget != null; }

		internal override void Apply(float position)
		{
			if (mPoints.Count < 2) return;
			float total = mLengths[mLengths.Count - 1];
			float d = total * Math.Max(0f, Math.Min(position, 1f));
			int i = 1;
			while (i < mLengths.Count - 1 && mLengths[i] < d) i++;
			float seg = mLengths[i] - mLengths[i - 1];
			float u = seg > 0f ? (d - mLengths[i - 1]) / seg : 1f;
			mTarget.position = Vector3.Lerp(mPoints[i - 1], mPoints[i], u);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
			PathMode pathMode = PathMode.Full3D, int resolution = 10)
		{
			Tweener t = new PathTweener(target, path, duration, pathType, resolution);
			Tween.Play(t);
			return t;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}
	}
}
