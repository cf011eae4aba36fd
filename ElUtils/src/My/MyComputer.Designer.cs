namespace ElUtils.My
{
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::Microsoft.VisualBasic.Devices;

    [EditorBrowsable(EditorBrowsableState.Never), GeneratedCode("MyTemplate", "8.0.0.0")]
    internal class MyComputer : Computer
    {
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerHidden]
        public MyComputer()
        {
        }
    }
}
