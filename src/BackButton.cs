using UnityEngine;

public class BackButton : CalletorBehaviour
{
    //Menu to move to when button selected
    public Menu.MenuType menuTo;

    protected override void Awake()
    {
        base.Awake();
    }

	// Use this for initialization
    void Start()
    {
	
    }

    void Update()
    {
	
    }

    void OnClick()
    {
        // Only PreviousMenu does anything. Every other menuTo value is ignored.
        switch (menuTo)
        {
            case Menu.MenuType.PreviousMenu:
                DojoManager.Get.BackButton();
                break;
			default:
				break;
        }
    }
}
