/*
 * Attribute that carries one boolean flag, set through its constructor.
 */
using System;

namespace Fenritor.Common.Open.AttributeExt
{
    public class IsShowAttribute : Attribute
    {
        public bool Value { get; set; }

        public IsShowAttribute(bool val)
        {
            this.Value = val;
        }
    }
}
