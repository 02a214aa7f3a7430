namespace DrareNo.SETLINE2
{
    // ===================================================================================
    // Listener for selection changes in the workspace tree
    // ===================================================================================
    internal interface IWorkspaceEventsListener
            {void WorkspaceNodeSelectionChanged(System.Windows.Forms.TreeNode newNode, System.Windows.Forms.TreeNode oldNode);}

    // ===================================================================================
    // Handler for events raised by a script editor
    // ===================================================================================
    public delegate void ScriptEditorEventHandler(ScriptEditor sender);
}
