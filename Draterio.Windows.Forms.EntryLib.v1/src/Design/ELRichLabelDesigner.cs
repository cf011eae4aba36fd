/*
 * Uses ELControlBaseDesigner's style verbs and quick menu unchanged and adds nothing of its own.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;

using Draterio.Windows.Forms.EntryLib.v1;
using Draterio.Windows.Forms.EntryLib.v1.Common;


namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
    public class ELRichLabelDesigner : ELControlBaseDesigner
    {
    }
}
