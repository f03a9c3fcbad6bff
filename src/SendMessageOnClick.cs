/*
 * Validates its configured Message against the object's name at Start and sends it whenever
 * OnClick is invoked.
 */
using UnityEngine;

public class SendMessageOnClick : CalletorBehaviour
{
    public Message Message;

    #region Magic Methods
    protected override void Awake()
    {
        base.Awake();
    }

    public void Start()
    {
        Message.Validate(gameObject.name);
    }
    #endregion

    public void OnClick()
    {
        Message.Send();
    }
}
