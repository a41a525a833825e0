/*
 * Marks a class as a System.Composition export under the ISystemParameter contract. Key and
 * ShowInSystem are published as export metadata through MetadataAttribute.
 */
using System;
using System.Composition;

namespace Fenritor.Common.Open.Extensions
{   
    
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    [MetadataAttribute]
    public class ParameterAttribute : ExportAttribute
    {
        private bool _showInSystem;
        private string _key;

        /// <summary>
        /// The one-argument form always sets ShowInSystem to true.
        /// </summary>
        public ParameterAttribute(string key) : this(key, true)
        {
            
        }

        public ParameterAttribute(string key, bool showInSystem) : base(typeof(ISystemParameter))
        {
            this._showInSystem = showInSystem;
            this._key = key;
        }
        
        public bool ShowInSystem { get => _showInSystem; }
        public string Key { get => _key; }
    }
}
