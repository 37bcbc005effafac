using UnityEngine;

namespace FenvaDex.Union
{
    /// <summary>
    /// Empty common base that lets all four ad kinds share one type.
    /// </summary>
    public class BaseMediationAd
    {
    }
}
