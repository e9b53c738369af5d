/*
 * Static helpers returning one quadratic root, picked by the sign of posOrNeg, and a hypotenuse
 * length.
 */
using UnityEngine;

public static class MathsFunctions {
	
	public static float QuadraticEquation(float a, float b, float c, float posOrNeg)
	{
		return (-b + posOrNeg*Mathf.Sqrt(b*b - 4.0f*a*c))/(2.0f*a);
	}
	
	public static float Pythag(float a, float b)
	{
		return Mathf.Sqrt(a*a + b*b);
	}
}
