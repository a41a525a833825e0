using System;
using System.IO;
using System.Linq;
using System.Threading;
using Fenritor.Common.Open;
using Xunit;

public class FileLogTests
{
    private static readonly string Day = DateTime.Now.ToString("yyyy-MM-dd") + ".txt";

    private static string WaitFor(string path, string text)
    {
        for (int i = 0; i < 50; i++)
        {
            if (File.Exists(path))
            {
                string content = File.ReadAllText(path);
                if (content.Contains(text)) return content;
            }
            Thread.Sleep(100);
        }
        throw new Exception($"'{text}' never reached {path}");
    }

    [Fact]
    public void Logger_writes_the_day_file_under_Logs()
    {
        string marker = Guid.NewGuid().ToString();
        FileLog.Logger(marker, false);
        string content = WaitFor(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", Day), marker);
        Assert.DoesNotContain("调用堆栈", content.Substring(content.IndexOf(marker)));

        string withException = Guid.NewGuid().ToString();
        try { Throw(); }
        catch (Exception ex) { FileLog.Logger(withException, "", ex); }
        content = WaitFor(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", Day), withException);
        Assert.Contains("FileLogTests.Throw", content.Substring(content.IndexOf(withException)));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void Throw() => throw new InvalidOperationException("thrown here");

    [Fact]
    public void A_custom_path_is_rooted_at_the_base_folder_and_a_full_file_rolls_over()
    {
        string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "custom", "log");
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(dir);
        string dayFile = Path.Combine(dir, Day);
        File.WriteAllText(dayFile, new string('x', 10 * 1024 * 1024));

        string marker = Guid.NewGuid().ToString();
        FileLog.Logger(marker, "//custom//log//", new InvalidOperationException("boom"), true, false);
        string content = WaitFor(dayFile, marker);

        Assert.Contains("boom", content);
        Assert.Contains("调用堆栈", content);
        Assert.True(new FileInfo(dayFile).Length < 1024 * 1024);
        Assert.Equal(2, Directory.GetFiles(dir).Length);
    }
}
