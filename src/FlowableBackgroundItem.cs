/*
 * Moves a background object along its x axis by `speed` units per second each frame, unless the
 * game map is paused.
 */
using UnityEngine;

public class FlowableBackgroundItem : BackgroundItem, IFlowableBackgroundItem
{
    [HideInInspector]
    public float speed;

    protected virtual void Update()
    {
        if (GameMap.Pause)
        {
            return;
        }

        flow();
    }

    public void flow()
    {
        // Uses frame time, so the rate does not depend on frame rate; negative speed moves it the
        // other way.
        transform.Translate(speed * Time.deltaTime, 0, 0);
    }
}
