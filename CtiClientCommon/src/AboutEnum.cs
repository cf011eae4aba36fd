/*
 * Declares AboutEnum, a three-value choice that carries no behavior of its own.
 */
using System;

namespace CtiClientCommon
{
    public enum AboutEnum { Administrator, Console, Directory };
}
