using UnityEngine;

/// <summary>
/// Disables itself whenever it is enabled, so this button never stays visible.
/// </summary>
public class GameCenterButton : CalletorBehaviour
{
    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
  
    }

    void OnEnable()
    {
        this.gameObject.SetActive(false);
    }
}
