/*
 * One setting row, built from one property of a parameter object by GetSettings.
 */
using System.ComponentModel;

namespace Fenritor.Common.Open.Extensions
{

    public class SystemSettingItem
    {
        public string Key { get; set; }
        public object Value { get; set; }
        public string Descript { get; set; }
        public EInputType InputType { get; set; }
        public bool ReadOnly { get; set; }
    }
}
