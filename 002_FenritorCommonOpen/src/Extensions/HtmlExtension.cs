/*
 * Turns any parameter object into a list of setting rows by reflecting over its public properties.
 * Each row takes its label, editor kind and read-only flag from attributes on the property, or
 * from defaults when the attribute is missing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Fenritor.Common.Open.Extensions
{
    public static class HtmlExtension
    {
        public static IEnumerable<SystemSettingItem> GetSettings(this ISystemParameter parameter)
        {
            // The Select is lazy, so each GetValue runs on enumeration and reads the object's
            // current values then; properties come from the runtime type, not the static
            // interface.
            return parameter.GetType().GetProperties().Select(p =>
                new SystemSettingItem()
                {
                    Descript = p.ToDescription() ?? p.Name,
                    Key = p.Name,
                    Value = p.GetValue(parameter),
                    InputType = (p.GetAttribute<InputTypeAttribute>(false) ?? new InputTypeAttribute(EInputType.Text)).InputType,
                    ReadOnly = p.GetAttribute<ReadOnlyAttribute>(true)?.IsReadOnly ?? false
                });
        }
    }
}
