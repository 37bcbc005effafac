// Stand-in for DOTween (DG.Tweening): src/ imports these namespaces (using lines) but calls nothing of them, so each holds one type with no member.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}

namespace DG.Tweening.Core
{
	public class TweenerCore<T1, T2, TPlugOptions>
	{
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct VectorOptions
	{
	}
}
