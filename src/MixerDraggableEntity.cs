/*
 * A drag entity whose placement step just destroys its own game object.
 */
using UnityEngine;

public class MixerDraggableEntity : DraggableEntity
{
    protected override void PlaceItem()
    {
        Destroy(gameObject);
    }
}
