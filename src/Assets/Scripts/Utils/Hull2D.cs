/*
 * Builds a 2D convex hull with the monotone chain method. Points are sorted by x then y, and a
 * cross-product sign test builds the lower hull and then the upper hull.
 */
using System;
using UnityEngine;

namespace Exploder.Utils
{
	/// <summary>
	/// An implementation of monotone chain algorithms for creating 2D convex hulls.
	/// </summary>
	class Hull2D
	{
		/// <summary>
		/// Sorts the caller's array in place.
		/// </summary>
		public static void Sort(Vector2[] array)
		{
			System.Array.Sort(array,
				delegate(Vector2 value0, Vector2 value1) {
					int cmp = value0.x.CompareTo(value1.x);
					if (cmp != 0)
						return cmp;
					return value0.y.CompareTo(value1.y);
				});
		}

		public static void DumpArray(Vector2[] array)
		{
			foreach (var v in array)
			{
				Debug.Log("V: " + v);
			}
		}

		/// <summary>
		/// H holds 2N points, enough for both passes. The upper pass ends by re-adding Pnts[0], so
		/// the first point repeats at the end.
		/// </summary>
		public static Vector2[] ChainHull2D(Vector2[] Pnts)
		{
			int N = Pnts.Length;
			int k = 0;
			Sort(Pnts);
			Vector2[] H = new Vector2[2 * N];

			// Build lower hull
			for (int i = 0; i < N; ++i)
			{
				// A cross product ≤ 0 means a right turn or collinear points, so the middle point
				// is dropped and only counter-clockwise turns are kept.
				while (k >= 2 && Hull2DCross(ref H[k - 2], ref H[k - 1], ref Pnts[i]) <= 0)
					--k;
				H[k++] = Pnts[i];
			}

			// Build upper hull
			for (int i = N - 2, t = k + 1; i >= 0; i--)
			{
				while (k >= t && Hull2DCross(ref H[k - 2], ref H[k - 1], ref Pnts[i]) <= 0)
					--k;
				H[k++] = Pnts[i];
			}
			var result = new Vector2[k];

			for (int i = 0; i < k; i++)
			{
				result[i] = H[i];
			}

			return result;
		}


		/// <summary>
		/// O(0,0), A(1,0), B(1,1) gives 1: a left turn.
		/// </summary>
		static float Hull2DCross(ref Vector2 O, ref Vector2 A, ref Vector2 B)
		{
			return (A.x - O.x) * (B.y - O.y) - (A.y - O.y) * (B.x - O.x);
		}
	}

}
