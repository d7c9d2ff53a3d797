/*
 * A BaseScene that restarts rounds as the base does and handles no hits itself.
 */
using UnityEngine;

public class DemoScene : BaseScene {

    protected override void RestartRound()
    {
        base.RestartRound();
    }

    protected override void HandleHits ()
    {

    }
}
