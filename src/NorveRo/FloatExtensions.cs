/*
 * Float helpers for text formatting, wrapping angles into a range, converting math angles to
 * compass bearings, and finding where an angle falls within an arc.
 */
using UnityEngine;

namespace NorveRo
{
	public static class FloatExtensions
	{
		public static string ToText(this float f)
		{
			return string.Empty + f;
		}

		public static string ToText(this float f,int digits)
		{
			// Zero or fewer digits gives a rounded integer. Otherwise a fixed-point format is
			// built; for example, 2 digits gives "{0:F2}".
			if(digits<=0)
				return string.Empty+Mathf.RoundToInt(f);
			string format="{0:F"+digits+"}";
			return string.Format(format,f);
		}

		public static float WrapAngle180(this float f)
		{
			while(f<=-180)
				f+=360;
			while(f>180)
				f-=360;
			return f;
		}
	
		public static float WrapAngle360(this float f)
		{
			while(f<0)
				f+=360;
			while(f>=360)
				f-=360;
			return f;
		}

		public static float RadiansToCompass(this float f) 
		{
			return DegreesToCompass (f * Mathf.Rad2Deg);
		}

		public static float DegreesToCompass(this float f) 
		{
			// Reflects the angle about 90 degrees and then wraps it: 0 becomes 90, 90 becomes 0,
			// and 180 becomes -90, which wraps to 270.
			f = 90f - f;
			return WrapAngle360 (f);
		}

		public static float AbsDifference(this float f, float deg)
		{
			return Mathf.Abs (f - deg);
		}

		public static float InverseLerpAngle(this float z, float a0, float a1)
		{
			a0 = a0.WrapAngle360 ();
			a1 = a1.WrapAngle360 ();

			// Shifts the larger endpoint down by 360 so that the shorter arc is used. For example,
			// a0 350 and a1 10 gives a0 -10, so z 5 yields (5+10)/20 = 0.75; a z outside the arc
			// returns -1.
			if (a0 - a1 > 180)
			{
				a0 -= 360f;
			}
			if (a1 - a0 > 180)
			{
				a1 -= 360f;
			}

			z = z.WrapAngle360 ();

			if (a0 < a1)
			{
				if (z >= a0 && z < a1) return ( z - a0 ) / ( a1 - a0 );
				if (z - 360f >= a0 && z - 360f < a1) return (z - 360f - a0) / (a1 - a0);
			}

			if (a0 > a1)
			{
				if (z < a0 && z >= a1) return (a0 - z) / (a0 - a1);
				if (z - 360f < a0 && z - 360f >= a1) return (a0 - (z - 360f)) / (a0 - a1);
			}

			return -1f;
		}

		public static float RoundToDecimals(this float f, int point)
		{
			float pointPow = Mathf.Pow (10, point);
			f = Mathf.Round (f * pointPow);
			return f/pointPow;
		}
	}
}
