/*
 * Property-only marker, at most one per property, that GetSettings reads to choose a setting's
 * input kind.
 */
using System;

namespace Fenritor.Common.Open.Extensions
{


    /// <summary>
    /// Inherited = false matters because GetSettings looks this attribute up with inherit false.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class InputTypeAttribute:Attribute
    {
        private readonly EInputType inputType;

        public InputTypeAttribute(EInputType inputType)
        {
            this.inputType = inputType;
        }

        public EInputType InputType { get { return this.inputType; } }
    }

    
}
