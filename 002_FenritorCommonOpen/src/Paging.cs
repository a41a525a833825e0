/*
 * Paging parameters that default to ten items on page one.
 */
namespace Fenritor.Common.Open
{
    /// <summary>
    /// 分页
    /// </summary>
    public class Paging
    {
        public int Limit { get; set; } = 10;
        public int Page { get; set; } = 1;
    }
}
