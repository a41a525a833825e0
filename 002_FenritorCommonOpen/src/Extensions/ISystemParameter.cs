namespace Fenritor.Common.Open.Extensions
{
    /// <summary>
    /// A class of system settings; callers implement it and export it with [Parameter].
    /// </summary>
    public interface ISystemParameter
    {
    }
}
