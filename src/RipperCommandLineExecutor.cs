using System;
using SelenaBlock;
using AutoRip;
using ManagedInterfaces;


internal class RipperCommandLineExecutor : ICommandLineExecutor
{
    protected string actionFilePath;
    protected ECommandType cmdAction;
    protected AutoRip.IRadioBussinessLogic businessLogic;

    protected string searchString;
    
    /// <summary>
    /// eUndefined with an empty path means no command-line action is pending.
    /// </summary>
    public RipperCommandLineExecutor()
    {
        businessLogic = null;
        cmdAction = ECommandType.eUndefined;
        actionFilePath = String.Empty;
        searchString = null;
    }

    /// <summary>
    /// Keeps the logic and runs the pending command; eUndefined leaves nothing to run.
    /// </summary>
    public void ExecutePostGuiCmd(AutoRip.IRadioBussinessLogic bsLogic)
    {
        businessLogic = bsLogic;
        if (cmdAction == ECommandType.eUndefined)
            return;
    }
}
