// Stand-in for Office's command bar objects (office.dll, namespace Microsoft.Office.Core) that the
// Outlook add-in (037) reaches through its host's explorers and inspectors. Office draws nothing
// here: a bar holds its controls in order, with 1-based indexes as Office does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoControlType { msoControlCustom = 0, msoControlButton = 1, msoControlEdit = 2, msoControlDropdown = 3, msoControlComboBox = 4, msoControlPopup = 10 }

    [Flags]
    public enum MsoBarProtection { msoBarNoProtection = 0, msoBarNoCustomize = 1, msoBarNoResize = 2, msoBarNoMove = 4 }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars : IEnumerable
    {
        private readonly List<CommandBar> m_bars = new List<CommandBar>();
        public int Count { get { return m_bars.Count; } }
        public CommandBar this[object index] { get { return index is int ? m_bars[(int)index - 1] : Find((string)index); } }
        public CommandBar Add(string name) { CommandBar b = new CommandBar(name); m_bars.Add(b); return b; }
        public CommandBar Find(string name) { return m_bars.Find(b => b.Name == name); }
        public IEnumerator GetEnumerator() { return m_bars.GetEnumerator(); }
    }

    public class CommandBar
    {
        public CommandBar(string name) { Name = name; Controls = new CommandBarControls(); }
        public string Name { get; private set; }
        public bool Visible { get; set; } = true;
        public MsoBarProtection Protection { get; set; }
        public CommandBarControls Controls { get; private set; }

        /// <summary>The first control that matches each given (non-Missing) criterion: type, id, tag.</summary>
        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
        {
            foreach (CommandBarControl c in Controls)
            {
                if (Type is MsoControlType && c.Type != (MsoControlType)Type) continue;
                if (Id is int && c.Id != (int)Id) continue;
                if (Tag is string && c.Tag != (string)Tag) continue;
                return c;
            }
            return null;
        }
    }

    public class CommandBarControls : IEnumerable
    {
        private readonly List<CommandBarControl> m_list = new List<CommandBarControl>();
        public int Count { get { return m_list.Count; } }
        public CommandBarControl this[object index] { get { return m_list[Convert.ToInt32(index) - 1]; } }
        public IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }

        /// <summary>
        /// Parameter and Temporary are ignored in this stub. In Office, a temporary control is
        /// deleted when the container application closes.
        /// </summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            MsoControlType t = Type is MsoControlType ? (MsoControlType)Type : MsoControlType.msoControlButton;
            CommandBarControl c = t == MsoControlType.msoControlPopup ? new CommandBarPopup() : (CommandBarControl)new CommandBarButton();
            c.Type = t;
            c.Id = Id is int ? (int)Id : 1;
            c.Owner = this;
            if (Before is int && (int)Before >= 1 && (int)Before <= m_list.Count) m_list.Insert((int)Before - 1, c); else m_list.Add(c);
            return c;
        }

        internal void Remove(CommandBarControl c) { m_list.Remove(c); }
        internal int IndexOf(CommandBarControl c) { return m_list.IndexOf(c) + 1; }
    }

    public class CommandBarControl
    {
        internal CommandBarControls Owner;
        public MsoControlType Type { get; internal set; }
        public int Id { get; set; }
        public string Caption { get; set; }
        public string Tag { get; set; }
        public string TooltipText { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool BeginGroup { get; set; }
        public int Index { get { return Owner == null ? 0 : Owner.IndexOf(this); } }
        public void Delete(object Temporary) { if (Owner != null) Owner.Remove(this); Owner = null; }
    }

    public class CommandBarButton : CommandBarControl
    {
        public event _CommandBarButtonEvents_ClickEventHandler Click;
        public void Execute() { bool cancel = false; if (Click != null) Click(this, ref cancel); }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarPopup() { CommandBar = new CommandBar(null); }
        public CommandBar CommandBar { get; private set; }
        public CommandBarControls Controls { get { return CommandBar.Controls; } }
    }
}
