/*
 * Uses the PrintEJCopy flow unchanged, except that it calls fcuEJDump.
 */
using JaltaNex.Action;
using System.Windows.Controls;

namespace ActionLib.ActionImp.Fiscal
{
    public class SaveEJDump: PrintEJCopy
    {
        public SaveEJDump():base()
        {
            isSaveEJ = true;
        }
    }
}
