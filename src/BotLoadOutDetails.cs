/*
 * Holds the text ids for a bot loadout's name, long description and manufacture; note that the
 * three-argument constructor takes the description id before the manufacture id.
 */
using UnityEngine;



public class BotLoadOutDetails
{
    public BotLoadOutDetails() { }
    public BotLoadOutDetails(string nameTextId, string longDescriptionTextId, string manufactureTextId)
    {
        NameId = nameTextId;
        ManufactureId = manufactureTextId;
        LongDescriptionId = longDescriptionTextId;
    }

    public string LongDescriptionId { get; set; }

    public string NameId { get; set; }

    // The manufacture this loadout is associated with
    public string ManufactureId { get; set; }
}
