/*
 * Holds an entity's type, owning player id and a reference to its related object, all set together
 * by SetIdentity, for other code to read back.
 */
using UnityEngine;

public class InspectableEntity : CalletorBehaviour 
{
	private EntityType mEntityType;
    private string mPlayerId;
    /// <summary>
    /// Starts at -1, and nothing shown here assigns it.
    /// </summary>
    private int mEntityId = -1;
    
    private object mMainClass; // Either Bot,Pickup or Core

    public object MainClass { get { return mMainClass; } }

    public string PlayerId {  get { return mPlayerId; } }
    public int EntityId { get { return mEntityId; } }

    public EntityType EntityType { get { return mEntityType; } }

    /// <summary>
    /// Each call overwrites all three values; EntityId is left as it is.
    /// </summary>
    public void SetIdentity( EntityType entityType, string playerId, object classRef )
    {
        mEntityType = entityType;
        mPlayerId = playerId;
        mMainClass = classRef;
    }
}
