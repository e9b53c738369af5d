using UnityEngine;

public static class MathsFunctions {
	
	public static float QuadraticEquation(float a, float b, float c, float posOrNeg)
	{
		float t = (-b + posOrNeg*Mathf.Sqrt(b*b - 4.0f*a*c))/(2.0f*a);
		return t;
	}
	
	public static float Pythag(float a, float b)
	{
		float c = Mathf.Sqrt(a*a + b*b);
		return c;
	}
}
