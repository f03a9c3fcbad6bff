/*
 * Closes the code-execution panel and the callout, returning true on its first call.
 */
using UnityEngine;
public class CEMStopSequenceElement : SequenceElement
{
		
	public CEMStopSequenceElement()
	{
		type = SequenceElementType.CemStop;
	}
	
	public override bool Update()
	{
		CodeExecutionPanel.Get().StopCem();
		DojoManager.Get.StopCallout();
		return true;
	}
}
