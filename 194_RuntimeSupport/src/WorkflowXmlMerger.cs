/*
 * Hands the Workflow table, its name column and Workflow_Id to the base key and Step child helpers
 * before merging.
 */
using System;
using System.Data;

internal class WorkflowXmlMerger : XmlMerger
{
	protected override void fixDataKeys(DataSet dsFull, DataSet dsPartial)
	{
		pushProc("WorkflowXmlMerger::fixDataKeys");

		fixTableKeys(dsFull, dsPartial, "Workflow", "name", "Workflow_Id");
		deleteChilds(dsFull, dsPartial, "Workflow", "Step", "Workflow_Id");

		popProc();
	}

	public void SuppressFinalize()
	{
		// Unlike the other mergers, this one only cancels finalization and does not invoke
		// Finalize.
		System.GC.SuppressFinalize(this);
	}
}
