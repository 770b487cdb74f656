/*
 * Quadratic ease-in-out: starts at b and changes by c over duration d, evaluated at time t.
 */
using UnityEngine;

public class Easing{

	public Easing () {
		
	}
	
	public static double QuadEaseInOut(double t, double b, double c, double d) {
            if ((t /= d / 2) < 1) return c / 2 * t * t + b;
            return -c / 2 * ((--t) * (t - 2) - 1) + b;
    }
}
