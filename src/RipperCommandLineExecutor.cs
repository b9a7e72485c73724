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
    /// Keeps the logic for the pending command; eUndefined, the only command there is, runs nothing.
    /// </summary>
    public void ExecutePostGuiCmd(AutoRip.IRadioBussinessLogic bsLogic)
    {
        businessLogic = bsLogic;
    }
}
