/*
 * Moves the code-execution panel to the stored line number and returns true on its first call.
 */
using UnityEngine;

public class CEMUpdateSequenceElement : SequenceElement
{
	private int LineNumber;
	public CEMUpdateSequenceElement(int ln)
	{
		type = SequenceElementType.CemUpdate;
		LineNumber = ln;
	}
	
	public override bool Update()
	{
		CodeExecutionPanel.Get().UpdateCem(LineNumber);
		return true;
	}
}
