/*
 * Challenges screen that finds its child ScrollPanelManager in Awake and re-initialises it each
 * time MenuManager shows the menu.
 */
using Calletor.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

public class ChallengesMenu : Menu
{
    #region private members

    private ScrollPanelManager mScrollPanelManager;

    #endregion

    public ChallengesMenu()
        : base()
    {
    }

    #region event handlers

    protected override void Awake()
    {
        // Found before base.Awake; the menu needs such a child, since Initialise calls it
        // directly.
        mScrollPanelManager = gameObject.GetComponentInChildren<ScrollPanelManager>();
        base.Awake();
    }

    public void Start()
    {
    }
    
    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }
    #endregion
    
    public override void Initialise()
    {
        mScrollPanelManager.Initialise();
    }
}
