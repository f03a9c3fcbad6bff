/*
 * Base for persistent single-instance managers reachable through Get. The first instance to wake
 * stores itself cast to T, and any later copy destroys its GameObject, so T must be the deriving
 * type.
 */
using UnityEngine;

public abstract class CalletorManager<T> : CalletorBehaviour
{
    private static T mInstance = default(T);
    public static T Get { get { return mInstance; } }

    #region Magic Methods
    protected override void Awake()
    {
        Debug.Log(ToString() + ".Awake()");
        base.Awake();
        
        if (mInstance != null && !mInstance.Equals(this))
        {
            Debug.Log("Instantiating a second copy of " + ToString() + " so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }
        
        mInstance = (T)(object)this;
        DontDestroyOnLoad(this);
    }
    #endregion
}
