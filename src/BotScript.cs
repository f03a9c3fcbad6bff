/*
 * Holds a bot's program as its source text plus a list of functions, with a copy helper that also
 * clones each function and an action-point total over those functions.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class BotScript
{
    #region private members
    private string mSourceCode;
    private List<BaseFunction> mFunctionList = new List<BaseFunction>();
    #endregion

    #region public propteries
    public List<BaseFunction> Functions
    {
        get
        {
            return mFunctionList;
        }
        set
        {
            mFunctionList = value;
        }
    }
    public string SourceCode
    {
        get
        {
            return mSourceCode;
        }
        set
        {
            mSourceCode = value;
        }
    }
    #endregion

    #region functions
    public BotScript Clone()
    {
        // MemberwiseClone copies the field references, so the list is replaced below; otherwise
        // both scripts would share one function list.
        BotScript newScript = (BotScript)MemberwiseClone();
        List<BaseFunction> newList = new List<BaseFunction>();
        foreach (BaseFunction bf in Functions)
        {
            BaseFunction bfClone = bf.Clone();
            newList.Add(bfClone);
        }
        newScript.Functions = newList;
        return newScript;
    }
    #endregion

    #region helper functions
    /// <summary>
    /// cost of AP of all filled function stacks
    /// </summary>
    /// <returns>the total AP cost</returns>
    public int FunctionsAPCost()
    {
        // Sums each function's own card cost; an empty list gives 0.
        int totalAP = 0;
        foreach (BaseFunction function in Functions)
        {
            totalAP += function.CalculateCardAPCost();
        }
        return totalAP;
    }
    #endregion
}
