/*
 * Contracts for a tool palette. Each tool gives a display name, an icon, the ICommand it runs and
 * a settable Tag; a manager supplies the list of tools.
 */
using System.Collections.Generic;
using System.Drawing;

namespace XCommand
{
    public interface ICommandTool
    {
        string Name
        {
            get;
        }

        Image Image
        {
            get;
        }

        ICommand Command
        {
            get;
        }

        object Tag
        {
            get;
            set;
        }
    }

    public interface ICommandToolManager
    {
        List<ICommandTool> Commands
        {
            get;
        }
    }
}
