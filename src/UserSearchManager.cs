using UnityEngine;
using P31RestKit;
using Prime31;

/// <summary>
/// A Singleton class which provides methods for searching for users on the server using certain criteria.
/// </summary>
public class UserSearchManager : CalletorBehaviour
{
    #region Singleton

    private static UserSearchManager mInstance = null;

    #endregion


    #region Events

    /// <summary>
    /// Triggered when the FindByCalletorId query has succeeded.
    /// </summary>
    public event CalletorClient.EventHandlerFindUser FindByCalletorIdSucceeded
    {
        // Subscriptions go straight to the CalletorClient singleton, so they do not depend on this
        // manager's lifetime but need CalletorClient.Get to be set.
        add { CalletorClient.Get.FindByCalletorIdSucceeded += value; }
        remove { CalletorClient.Get.FindByCalletorIdSucceeded -= value; }
    }

    /// <summary>
    /// Triggered when the FindByCalletorId query has failed.
    /// </summary>
    public event CalletorClient.EventHandlerError FindByCalletorIdFailed
    {
        add { CalletorClient.Get.FindByCalletorIdFailed += value; }
        remove { CalletorClient.Get.FindByCalletorIdFailed -= value; }
    }

    #endregion



    #region Getters

    /// <summary>
    /// Gets the Singleton instance of this manager.
    /// </summary>
    public static UserSearchManager Get
    {
        get { return mInstance; }
    }

    protected override void Awake()
    {
        base.Awake();
        // Unlike the other managers there is no duplicate check or DontDestroyOnLoad, so the most
        // recent instance to wake replaces the previous one and is lost with its scene.
        mInstance = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }


    #endregion

    /// <summary>
    /// Sends the find by user identifier request.
    /// </summary>
    public void SendFindByCalletorId(string calletorId)
    {
        // Passes the id unchanged; the outcome arrives only through the FindByCalletorId events.
        CalletorClient.Get.SendFindByCalletorId(calletorId);
    }

}
