/*
 * Write-only progress sink: callers set the range, value and visibility but cannot read them back.
 */
using System;

namespace CtiClientCommon
{
    public interface IProgress
    {
        bool Visible { set; }
        int Value { set; }
        void setRange(int min, int max);
        void bumpProgress(int step);
    }
}
