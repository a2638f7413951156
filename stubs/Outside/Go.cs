// Stand-in for the tween library (GoKit's Go): Go.to starts a tween that the engine's frame loop
// drives. A hidden runner object's Update advances every running tween by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
    private static TweenRunner runner;

    /// <summary>
    /// Moves the config's properties of target from their values now to their end values over
    /// duration seconds of scaled time, linearly.
    /// </summary>
    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        GoTween tween = new GoTween(target, duration, config.properties);
        if (runner == null)
        {
            runner = SdkObject.Create<TweenRunner>("GoKit");
        }
        runner.tweens.Add(tween);
        return tween;
    }

    /// <summary>
    /// Advances the running tweens each frame and drops the finished ones.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        internal List<GoTween> tweens = new List<GoTween>();

        private void Update()
        {
            foreach (GoTween tween in tweens.ToArray())
            {
                tween.Advance(Time.deltaTime);
            }
            tweens.RemoveAll(t => t.finished);
        }
    }
}
