/*
 * Builds the editor's rows by cloning the GameObject this component sits on, placing each copy a
 * fixed offset further along and numbering it. SetCodeLine wires each row's number label, text
 * label and background and alternates its colour. Duplicate hands the finished list to the
 * CodeEditor, while CreateCodeLine adds a single row.
 */
using UnityEngine;

/// <summary>
/// Add new lines to the code, cloning the class
/// </summary>
public class DuplicateCodeLine : CalletorBehaviour
{
    [IgnoreValidation]
    public Vector3 offsetNewCopyBy;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Start()
    {
    }

    /// <summary>
    /// Duplicate the code line
    /// </summary>
    /// <param name="num">number of copies to create</param>
    public void Duplicate(int num, CodeEditor theEditor)
    {
        GameObject clone;
        DuplicateCodeLine auxDuplicate;
        Vector3 nextPos;

        System.Collections.Generic.List<CodeLine> mCodeLineList = new System.Collections.Generic.List<CodeLine>();
        CodeLine aCodeLine = gameObject.GetComponentInChildren<CodeLine>();
        int iCodeLine = 1;
        SetCodeLine(aCodeLine, gameObject, iCodeLine);
        mCodeLineList.Add(aCodeLine);
        for (int iIndex = 0; iIndex < num; iIndex++)
        {
            clone = GameObject.Instantiate(gameObject) as GameObject;
            clone.name = "Line";
            clone.transform.parent = transform.parent;

            nextPos = transform.localPosition + offsetNewCopyBy * (iIndex + 1);
            clone.transform.localPosition = nextPos;
            clone.transform.rotation = transform.rotation;
            clone.transform.localScale = transform.localScale;

            aCodeLine = clone.GetComponentInChildren<CodeLine>();
            iCodeLine++;

            SetCodeLine(aCodeLine, clone, iCodeLine);
            auxDuplicate = clone.GetComponent<DuplicateCodeLine>();
            // Each copy is cloned with this component, which is disabled on the copy, leaving the
            // original as the enabled one.
            auxDuplicate.enabled = false;
            mCodeLineList.Add(aCodeLine);
        }
        // Replaces the editor's whole row list.
        theEditor.CodeLineList = mCodeLineList;
    }

    public void SetCodeLine(CodeLine auxline, GameObject newClone, int numberOfLine)
    {
        if (null == auxline)
        {
            return;
        }
        UILabel[] list = auxline.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < list.Length; i++)
        {
            // Labels are matched by GameObject name, so renaming the LineNumberText or Label
            // children leaves the row without them.
            if (list[i].gameObject.name == "LineNumberText")
            {
                auxline.LineNumberText = list[i];
            }
            if (list[i].gameObject.name == "Label")
            {
                auxline.CodeText = list[i];
            }
        }
        auxline.NumberLine = numberOfLine;
        if (null != auxline.LineNumberText)
        {
            auxline.LineNumberText.text = auxline.NumberLine.ToString();
        }

        auxline.CodeBackground = newClone.GetComponentInChildren<UISprite>();
        // Even line numbers get NormalHigh and odd ones NormalLow, which alternates the row
        // colours.
        if (numberOfLine % 2 == 0)
        {
            auxline.SetColourLineType(CodeLine.ColourLineType.NormalHigh);
        }
        else
        {
            auxline.SetColourLineType(CodeLine.ColourLineType.NormalLow);
        }
    }

    public CodeLine CreateCodeLine(int iIndex)
    {
        GameObject clone = GameObject.Instantiate(gameObject) as GameObject;
        clone.name = "Line";
        clone.transform.parent = transform.parent;

        // Position uses iIndex while the shown number is iIndex + 1: index 2 sits two offsets from
        // the original and shows 3, and index 0 lands on the original's position.
        Vector3 nextPos = transform.localPosition + offsetNewCopyBy * (iIndex);
        clone.transform.localPosition = nextPos;
        clone.transform.rotation = transform.rotation;
        clone.transform.localScale = transform.localScale;

        CodeLine aCodeLine = clone.GetComponentInChildren<CodeLine>();
        SetCodeLine(aCodeLine, clone, iIndex + 1);
        return aCodeLine;
    }
}
