using UnityEngine;

public class PlatformBehaviour : PropBehaviour
{
    public GameObject strip;
    public GameObject landing;
    
    public PlatformBehaviour() : base(PropPrototypeId.Platform)
    {
        
    }

    /// <summary>
    /// Refreshes on one tick in every 12, with platforms spread across ticks by instance ID so they
    /// don't all refresh together.
    /// </summary>
    public void Update()
    {
        ulong updateInterval = 12;
        // E.g. ID 30 at tick 42: 30 % 12 = 6 and 42 % 12 = 6, so it refreshes. Negative IDs wrap
        // when cast to ulong but still give a remainder of 0 to 11.
        if ((ulong)gameObject.GetInstanceID() % updateInterval != SystemHolder.instance.world.data.currentTick % updateInterval)
        {
            return;
        }
        
        updateVisuals();
    }

    private unsafe Prop* tryGetPlatform(PropHandle handle)
    {
        return SystemHolder.instance.world.tryGet(handle, PropPrototypeId.Platform);
    }

    /// <summary>
    /// Neighbours are refreshed too, because their strip and landing depend on this platform.
    /// </summary>
    public override unsafe void resetVisualisation(bool isNewlyCreated)
    {
        base.resetVisualisation(isNewlyCreated);
        updateVisuals();
        Prop* platform = tryGetPlatform(propHandle);
        PlatformBehaviour nextPlatform = SystemHolder.instance.syncer.propSyncer.tryGet(platform->data.platform.next) as PlatformBehaviour;
        PlatformBehaviour prevPlatform = SystemHolder.instance.syncer.propSyncer.tryGet(platform->data.platform.previous) as PlatformBehaviour;
        if(nextPlatform != null)
        {
            nextPlatform.updateVisuals();
        }
        if(prevPlatform != null)
        {
            prevPlatform.updateVisuals();
        }
    }

    private unsafe void updateVisuals()
    {
        // the bottommost platform might not be the immediately adjacent one and the ramp/ladder building height
        // also takes account of the bottommost platform, rather than height of the two adjacent platforms
        Prop* getLowerPlatform(Prop* u, Prop* v)
        {
            // A null argument counts as absent, so the other one is returned.
            if (u == null)
            {
                return v;
            }
            if (v == null)
            {
                return u;
            }
            // On equal heights v is returned.
            if ((*u).position.y < (*v).position.y)
            {
                return u;
            }
            return v;
        }
        
        Prop* currentPlatform = null;
        Prop* nextPlatform = null;
        Prop* prevPlatform = null;
        Prop* nextNextPlatform = null;
        
        currentPlatform = tryGetPlatform(propHandle);
        if (currentPlatform != null)
        {
            prevPlatform = tryGetPlatform(currentPlatform->data.platform.previous);
            nextPlatform = tryGetPlatform(currentPlatform->data.platform.next);
            if ( nextPlatform != null) {
                nextNextPlatform = tryGetPlatform(nextPlatform->data.platform.next);
            }
        }

        // if there isn't both a next and current platform, there's no strip to display
        if (currentPlatform == null || nextPlatform == null)
        {
            strip.SetActive(false);
        }

        // if theres no current platform, theres nothing to show
        // if there's no next platform but there's no prev platform, there's nothing to show
        if (currentPlatform == null || (nextPlatform == null && prevPlatform == null))
        {
            return;
        }

        // the platform being used for the height of the tower
        Prop* heightPlatform = getLowerPlatform(nextPlatform, prevPlatform);
        // The early return above guarantees that next or prev is non-null here.
        SUtil.ReleaseAssert(heightPlatform != null, "At this point, there should be a height kind of platform");

        // show the strip
        if (nextPlatform != null)
        {
            // get the adjacent platforms
            Prop* currentNeighbour = getLowerPlatform(currentPlatform, nextNextPlatform);
            Vector3 neighbourPosition = (Vector3)nextPlatform->position;
            Vector3 ourPosition = (Vector3)currentPlatform->position;
            
            // shift the strip to be spanning between the next and current platform
            // QoL - shift it a bit to make sure it doesn't overlap with the floor
            // shift it apart more if the bottommost adjacent platform is the next or current platform
            float neighbourAdjustment = 0.5f;
            float ourAdjustment = 0.5f;
            // Both directions are flattened to horizontal. When two platforms share x and z,
            // Normalize gives zero and the end doesn't move.
            Vector3 pushApartDirection = (ourPosition - neighbourPosition);
            pushApartDirection.y = 0;
            pushApartDirection.Normalize();
            Vector3 pushApartDirection2 = (neighbourPosition - (Vector3)currentPlatform->position);
            pushApartDirection2.y = 0;
            pushApartDirection2.Normalize();
            if (currentNeighbour == currentPlatform)
            {
                neighbourAdjustment = 0.9f;
            }
            if (heightPlatform == nextPlatform)
            {
                ourAdjustment = 0.9f;
            }
            // Each end moves toward the other by 0.5, or 0.9 in the widened case. Platforms 4
            // units apart on flat ground give a strip 3 units long.
            neighbourPosition += pushApartDirection * neighbourAdjustment;
            ourPosition += pushApartDirection2 * ourAdjustment;
            
            // show the strip, place it, point it, and stretch it to fit both platforms
            strip.SetActive(true);
            strip.transform.position = ourPosition;
            strip.transform.LookAt(neighbourPosition);
            // LookAt aims local z at the neighbour end, and the z scale is set to the distance
            // between the two ends.
            strip.transform.localScale = new Vector3(1, 1, Vector3.Distance(ourPosition, neighbourPosition));
        }
        
        // rotate the landing to align with the height platform
        Quaternion lookDirection = Quaternion.LookRotation((Vector3)heightPlatform->position - (Vector3)currentPlatform->position);
        Vector3 landingEulerAngles = landing.transform.eulerAngles;
        // Only the yaw is copied, so the landing stays level.
        landingEulerAngles.y = lookDirection.eulerAngles.y;
        landing.transform.eulerAngles = landingEulerAngles;
    }
}
