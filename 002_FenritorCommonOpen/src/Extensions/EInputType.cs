/*
 * Input kinds a setting can carry; GetSettings falls back to Text.
 */
namespace Fenritor.Common.Open.Extensions
{
    public enum EInputType
    {
        CheckBox,
        Hidden,
        Password,
        Radio,
        Text
    }
}
