// Stand-in for HOTween (Holoville.HOTween): tweens named properties/fields frame by frame on scaled time.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static HOTweenDriver driver;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (driver == null)
			{
				// The driver is gone after EngineHost.Reset, and so is every tween's target.
				tweens.Clear();
				GameObject go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<HOTweenDriver>();
			}
			Tweener tweener = new Tweener(target, duration, parms);
			tweens.Add(tweener);
			return tweener;
		}

		internal static void Update(float deltaTime)
		{
			foreach (Tweener tweener in tweens.ToArray())
			{
				if (!tweens.Contains(tweener))
					continue;
				if (tweener.TargetDestroyed())
				{
					tweens.Remove(tweener);
					continue;
				}
				if (tweener.Advance(deltaTime))
				{
					tweens.Remove(tweener);
					tweener.Complete();
				}
			}
		}
	}

	internal class HOTweenDriver : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}
}
