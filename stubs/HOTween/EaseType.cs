// Stand-in for HOTween (Holoville.HOTween): easing curves (EaseOutQuad is HOTween's default).
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseOutQuad
	}
}
