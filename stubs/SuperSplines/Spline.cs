// Stand-in for the SuperSplines asset's Spline: a Catmull-Rom curve through the child transforms (in child order),
// parameterised by arc length so t = 0..1 moves at an even speed.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
	private const int SAMPLES = 16;
	// One custom value per node (GetCustomValueOnSpline blends them); missing entries count as 0.
	public float[] customValues = new float[0];

	private List<Vector3> Nodes()
	{
		var nodes = new List<Vector3>();
		foreach (Transform child in transform) nodes.Add(child.position);
		if (nodes.Count == 0) nodes.Add(transform.position);
		return nodes;
	}

	private static Vector3 Segment(List<Vector3> n, int i, float u)
	{
		Vector3 p0 = n[Mathf.Max(i - 1, 0)], p1 = n[i], p2 = n[Mathf.Min(i + 1, n.Count - 1)], p3 = n[Mathf.Min(i + 2, n.Count - 1)];
		float u2 = u * u, u3 = u2 * u;
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
	}

	// Maps t (0..1 of the length) to the curve parameter s (0..nodes-1; segment = whole part) via sampled arc lengths.
	private static float Locate(List<Vector3> n, float t)
	{
		int total = (n.Count - 1) * SAMPLES;
		if (total < 1) return 0f;
		var cum = new float[total + 1];
		Vector3 prev = n[0];
		for (int k = 1; k <= total; k++) { Vector3 p = Point(n, (float)k / SAMPLES); cum[k] = cum[k - 1] + (p - prev).magnitude; prev = p; }
		float d = Mathf.Clamp01(t) * cum[total];
		int i = 1;
		while (i < total && cum[i] < d) i++;
		float step = cum[i] - cum[i - 1];
		return (i - 1 + (step > 0f ? (d - cum[i - 1]) / step : 0f)) / SAMPLES;
	}

	private static Vector3 Point(List<Vector3> n, float s)
	{
		int seg = Mathf.Min((int)s, n.Count - 2);
		return Segment(n, seg, s - seg);
	}

	public Vector3 GetPositionOnSpline(float t)
	{
		List<Vector3> n = Nodes();
		return n.Count > 1 ? Point(n, Locate(n, t)) : n[0];
	}

	public Quaternion GetOrientationOnSpline(float t)
	{
		const float h = 0.001f;
		float a = Mathf.Clamp01(t - h), b = Mathf.Clamp01(t + h);
		Vector3 tangent = GetPositionOnSpline(b) - GetPositionOnSpline(a);
		return tangent.sqrMagnitude > 1e-12f ? Quaternion.LookRotation(tangent.normalized, Vector3.up) : transform.rotation;
	}

	public float GetCustomValueOnSpline(float t)
	{
		List<Vector3> n = Nodes();
		float s = Locate(n, t);
		int seg = Mathf.Min((int)s, Mathf.Max(n.Count - 2, 0));
		return Mathf.Lerp(CustomValue(seg), CustomValue(Mathf.Min(seg + 1, n.Count - 1)), s - seg);
	}

	private float CustomValue(int i) { return customValues != null && i < customValues.Length ? customValues[i] : 0f; }

	// A coarse search over the curve, then `iterations` rounds that halve the step around the best parameter.
	public float GetClosestPointParam(Vector3 point, int iterations)
	{
		int steps = Mathf.Max(1, (Nodes().Count - 1) * 8);
		float best = 0f, bestDist = float.MaxValue, step = 1f / steps;
		for (int i = 0; i <= steps; i++)
		{
			float d = (GetPositionOnSpline(i * step) - point).sqrMagnitude;
			if (d < bestDist) { bestDist = d; best = i * step; }
		}
		for (int k = 0; k < iterations; k++)
		{
			step *= 0.5f;
			foreach (float c in new[] { best - step, best + step })
			{
				float d = (GetPositionOnSpline(Mathf.Clamp01(c)) - point).sqrMagnitude;
				if (d < bestDist) { bestDist = d; best = Mathf.Clamp01(c); }
			}
		}
		return best;
	}
}
