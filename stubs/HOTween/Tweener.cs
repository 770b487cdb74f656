// Stand-in for HOTween (Holoville.HOTween): one running tween of a target's properties/fields.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener
	{
		public readonly object target;
		public readonly float duration;
		public float elapsed { get; private set; }

		readonly TweenParms parms;
		object[] startValues;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		internal bool TargetDestroyed()
		{
			UnityEngine.Object unityObject = target as UnityEngine.Object;
			return target == null || (!ReferenceEquals(unityObject, null) && unityObject == null);
		}

		// Moves the tween on by deltaTime; true once it has reached its end.
		internal bool Advance(float deltaTime)
		{
			if (startValues == null)
			{
				startValues = new object[parms.props.Count];
				for (int i = 0; i < startValues.Length; i++)
					startValues[i] = GetValue(parms.props[i].Key);
			}
			elapsed = Math.Min(elapsed + deltaTime, duration);
			float t = duration > 0 ? elapsed / duration : 1f;
			// Only EaseOutQuad bends the curve; this stub's EaseType lacks HOTween's other curves,
			// and Linear leaves t as it is.
			if (parms.easeType == EaseType.EaseOutQuad)
				t = t * (2f - t);
			for (int i = 0; i < startValues.Length; i++)
				SetValue(parms.props[i].Key, Lerp(startValues[i], parms.props[i].Value, t));
			return elapsed >= duration;
		}

		internal void Complete()
		{
			if (parms.onComplete != null)
				parms.onComplete();
			if (parms.onCompleteWParms != null)
				parms.onCompleteWParms(new TweenEvent(this, parms.onCompleteParms));
		}

		/// <summary>
		/// Handles Vector3, Vector2, Color, int and values convertible to float; others that
		/// HOTween tweens, such as Quaternion or Rect, throw InvalidCastException in
		/// Convert.ToSingle here.
		/// </summary>
		static object Lerp(object from, object to, float t)
		{
			if (from is Vector3)
			{
				Vector3 a = (Vector3)from, b = (Vector3)to;
				return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
			}
			if (from is Vector2)
			{
				Vector2 a = (Vector2)from, b = (Vector2)to;
				return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
			}
			if (from is Color)
			{
				Color a = (Color)from, b = (Color)to;
				return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
			}
			if (from is int)
			{
				int a = (int)from;
				return (int)Math.Round(a + (Convert.ToSingle(to) - a) * t);
			}
			float f = Convert.ToSingle(from);
			return f + (Convert.ToSingle(to) - f) * t;
		}

		object GetValue(string name)
		{
			PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property != null)
				return property.GetValue(target, null);
			return target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance).GetValue(target);
		}

		void SetValue(string name, object value)
		{
			PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property != null)
				property.SetValue(target, value, null);
			else
				target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
		}
	}
}
