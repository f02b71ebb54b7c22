/*
 * Turns a buff value into the change to add to a property, and tests a quadrilateral against a
 * circle. Attack interval changes go through speed: val 2 gives speed 50, adding 50 makes 100, the
 * new interval is 1, so -1 is returned.
 */
using UnityEngine;

/// <summary>
///   buff改属性的计算, 和矩形与圆的相交判断
///   buff的值: 大数值属性(视野,移速,穿透...)按百分之一填, 几率属性(闪避,暴击率,冷却缩减)按2500分之一填,
///   攻击间隔按攻击速度改 (间隔 = 100 / 攻击速度), 百分比按百分之几填.
///   返回的是要加到属性上的改变量.
/// </summary>
public class mathFunc
{
	static float toPropValue(float calcValue, bool bigSmallOk, bool propPre)
	{
		// The big-value scale wins when both flags are set: 500 gives 5 here, while the chance
		// branch would give 0.2.
		if(bigSmallOk)
		{
			return calcValue / 100f;
		}
		if(propPre)
		{
			return calcValue / 2500f;
		}
		return calcValue;
	}

	// 攻击间隔 val 换成攻击速度, 改完再换回间隔, 返回间隔的改变量
	static double cdTimeChange(float val, float newSpeedFromSpeed, float speed)
	{
		// A new speed of zero or below, or a starting interval of zero or below, leaves the
		// interval unchanged instead of dividing by it.
		if(newSpeedFromSpeed <= 0f || speed <= 0f)
		{
			return 0;
		}
		return 100f / newSpeedFromSpeed - val;
	}

	public static double math_prop_type_add(float val, float calcValue, bool bigSmallOk, bool actonTime, bool propPre)
	{
		if(actonTime)
		{
			float speed = (val > 0f) ? 100f / val : 0f;
			return cdTimeChange(val, speed + calcValue, speed);
		}
		return toPropValue(calcValue, bigSmallOk, propPre);
	}

	public static double math_prop_type_reduce(float val, float calcValue, bool bigSmallOk, bool actonTime, bool propPre)
	{
		if(actonTime)
		{
			float speed = (val > 0f) ? 100f / val : 0f;
			return cdTimeChange(val, speed - calcValue, speed);
		}
		return -toPropValue(calcValue, bigSmallOk, propPre);
	}

	public static double math_prop_type_add_per(float val, float calcValue, bool bigSmallOk, bool actonTime, bool propPre)
	{
		if(actonTime)
		{
			float speed = (val > 0f) ? 100f / val : 0f;
			return cdTimeChange(val, speed * (1f + calcValue / 100f), speed);
		}
		// Percent changes scale the current value and ignore both scaling flags: val 200 with 10
		// gives 20.
		return val * calcValue / 100f;
	}

	public static double math_prop_type_reduce_per(float val, float calcValue, bool bigSmallOk, bool actonTime, bool propPre)
	{
		if(actonTime)
		{
			float speed = (val > 0f) ? 100f / val : 0f;
			return cdTimeChange(val, speed * (1f - calcValue / 100f), speed);
		}
		return -val * calcValue / 100f;
	}

	/// <summary>
	///   四边形 p0-p1-p2-p3 (按顺序的四个角) 和以 center 为圆心 radius 为半径的圆是否相交
	/// </summary>
	public static bool rectInsCycle(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, Vector2 center, float radius)
	{
		Vector2[] p = new Vector2[]{p0, p1, p2, p3};
		// 圆心在四边形里
		bool allLeft = true;
		bool allRight = true;
		// The center counts as inside when the cross product has one sign, or zero, on all four
		// edges, whichever way the corners wind.
		for(int i = 0; i < 4; i++)
		{
			Vector2 a = p[i];
			Vector2 b = p[(i + 1) % 4];
			float cross = (b.x - a.x) * (center.y - a.y) - (b.y - a.y) * (center.x - a.x);
			if(cross < 0f) allLeft = false;
			if(cross > 0f) allRight = false;
		}
		if(allLeft || allRight)
		{
			return true;
		}
		// 圆心到某条边的距离不超过半径
		float r2 = radius * radius;
		for(int i = 0; i < 4; i++)
		{
			Vector2 a = p[i];
			Vector2 b = p[(i + 1) % 4];
			Vector2 ab = b - a;
			float len2 = ab.sqrMagnitude;
			// t projects the center onto the edge and is clamped to the segment; a zero-length
			// edge uses its start point.
			float t = (len2 > 0f) ? Mathf.Clamp01(Vector2.Dot(center - a, ab) / len2) : 0f;
			Vector2 near = a + ab * t;
			if((center - near).sqrMagnitude <= r2)
			{
				return true;
			}
		}
		return false;
	}
}
