/*
 * Empty common base type for the banner, full-screen video, reward video and splash mediation ad
 * classes.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public class BaseMediationAd
    {
    }
}
