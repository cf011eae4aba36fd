/*
 * Hold an input box's result and the text, message and cancel flag used while validating.
 */
using System;

namespace CtiClientCommon
{
    public class InputBoxResult
    {
        public bool OK;
        public string Text;
    }

    public class InputBoxValidatingArgs : EventArgs
    {
        public string Text;
        public string Message;
        public bool Cancel;
    }
}
