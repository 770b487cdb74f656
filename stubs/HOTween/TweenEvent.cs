// Stand-in for HOTween (Holoville.HOTween): what a callback with parameters receives.
namespace Holoville.HOTween
{
	public class TweenEvent
	{
		public readonly Tweener tween;
		public readonly object[] parms;

		internal TweenEvent(Tweener tween, object[] parms)
		{
			this.tween = tween;
			this.parms = parms;
		}
	}
}
