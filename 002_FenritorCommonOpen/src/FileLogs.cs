/*
 * Writes log entries to dated text files through a background worker. Logger captures the caller's
 * stack and time and enqueues a message object. A single static thread, started when the class is
 * first used, drains the queue and formats each entry. It appends the entry to a per-day file
 * under Logs or under a caller-chosen folder. The queue is the only state shared between callers
 * and the worker, so Logger returns right away and file I/O never runs on the calling thread.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Fenritor.Common.Open
{
    /// <summary>
    /// 文件日志
    /// </summary>
    public class FileLog
    {
        private static ConcurrentQueue<FileLogMsg> _logMsgQueue;
        private static Thread _logWorkThread;

        /// <summary>
        /// As a background thread the worker does not keep the process alive, so entries still
        /// queued at exit are not written.
        /// </summary>
        static FileLog()
        {
            _logMsgQueue = new ConcurrentQueue<FileLogMsg>();

            _logWorkThread = new Thread(LogWork);
            _logWorkThread.IsBackground = true;
            _logWorkThread.Start();
        }

        private static void LogWork()
        {
            while (true)
            {
                StreamWriter streamWriter = null;
                try
                {
                    // Polls rather than blocking: an empty queue costs a half-second sleep, so a
                    // new entry may wait up to about 500 ms before it is written.
                    if (_logMsgQueue.IsEmpty)
                    {
                        Thread.Sleep(500);
                        continue;
                    }

                    // TryDequeue can still fail if the queue empties between the check and this
                    // call; the shorter sleep then retries soon.
                    if (!_logMsgQueue.TryDequeue(out FileLogMsg msg))
                    {
                        Thread.Sleep(100);
                        continue;
                    }

                    var builder = new StringBuilder();
                    builder.AppendLine($"跟踪时间：{msg.Time}");
                    builder.AppendLine("日志内容：" + msg.Msg.Trim());

                    if (msg.Ex != null)
                    {
                        // ToString keeps the exception's own trace; the frames that follow are the
                        // logging call's.
                        builder.AppendLine("异常信息：" + msg.Ex.ToString());
                    }

                    if (msg.EnableStack)
                    {
                        builder.AppendLine("调用堆栈：");

                        var frames = msg.StackInfo;
                        if (msg.IgnorSysStack)
                        {
                            frames.GetFrames().ToList().ForEach(x =>
                              {
                                  //去掉系统的
                                  if (x.GetFileLineNumber() > 0)
                                  {
                                      builder.AppendLine(x.ToString().Trim());
                                  }
                              });
                        }
                        else
                        {
                            builder.AppendLine(frames.ToString().Trim());
                        }
                    }

                    var root = AppDomain.CurrentDomain.BaseDirectory;

                    // fileName is the rollover name with the time of day added; file is the day's
                    // active log, such as 2020-01-31.txt.
                    var fileName = $"{DateTime.Now.ToString("yyyy-MM-dd-HHmmss")}.txt";
                    var file = $"{DateTime.Now.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo)}.txt";

                    var logDirPath = Path.Combine(root, "Logs");
                    if (!string.IsNullOrWhiteSpace(msg.Path))
                    {
                        logDirPath = root;

                        // Leading and trailing slashes are trimmed, then the path is split on "//"
                        // or backslash and joined under the base directory. For example,
                        // "/orders\daily/" becomes orders\daily and then root/orders/daily.
                        foreach (var path in msg.Path.Trim('/').Split(new string[] { "//", @"\" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            logDirPath = Path.Combine(logDirPath, path);
                        }                        
                    }
                    var logPath = Path.Combine(logDirPath, file);
                    var newLogFilePath = Path.Combine(logDirPath, fileName);

                    if (!Directory.Exists(logDirPath))
                    {
                        Directory.CreateDirectory(logDirPath);
                    }
                    System.Console.WriteLine("文本日志：" + logPath);

                    if (File.Exists(logPath))
                    {
                        var logFileInfo = new FileInfo(logPath);
                        // At 10 MB (10485760 bytes) the day file is renamed to the timestamped
                        // name and a fresh day file is started, so one day can leave several
                        // files.
                        if (logFileInfo.Length >= (1024 * 1024 * 10))
                        {
                            File.Move(logPath, newLogFilePath);
                            streamWriter = File.CreateText(logPath);
                        }
                        else
                        {
                            streamWriter = File.AppendText(logPath);
                        }
                    }
                    else
                    {
                        streamWriter = File.CreateText(logPath);
                    }

                    streamWriter.WriteLine(builder.ToString());

                    streamWriter.Close();
                    streamWriter.Dispose();
                }
                catch
                {
                    // Any failure, whether I/O, a rename clash or a null message, drops the
                    // dequeued entry, and the loop goes on with the next one.
                    streamWriter?.Close();
                    streamWriter?.Dispose();
                }
            }
        }


        /// <summary>
        /// 日志记录
        /// </summary>
        /// <param name="msg">要写入的信息</param>
        /// <param name="ex">异常</param>
        /// <param name="enableStack">开启堆栈跟踪</param>
        /// <param name="ignorSysStack">忽略系统堆栈</param>
        public static FileLogMsg Logger(string msg, string paths = "", Exception ex = null, bool enableStack = true, bool ignorSysStack = true)
        {
            var fileLog = new FileLogMsg()
            {
                Time = DateTime.Now,
                Msg = msg,
                Path = paths,
                Ex = ex,
                EnableStack = enableStack,
                StackInfo = new StackTrace(true),
                IgnorSysStack = ignorSysStack
            };
            // The stack is captured here on the caller's thread, because the worker thread could
            // only see its own stack.
            _logMsgQueue.Enqueue(fileLog);
            return fileLog;
        }

        public static FileLogMsg Logger(string msg, bool enableStack, string paths = "")
        {
            var fileLog = new FileLogMsg()
            {
                Time = DateTime.Now,
                Msg = msg,
                Path = paths,
                Ex = null,
                EnableStack = enableStack,
                StackInfo = new StackTrace(true),
                IgnorSysStack = true
            };
            _logMsgQueue.Enqueue(fileLog);
            return fileLog;
        }
    }

    /// <summary>
    /// 文件日志对象
    /// </summary>
    public class FileLogMsg
    {
        public DateTime Time { get; set; }
        public string Msg { get; set; }
        public string Path { get; set; }
        public Exception Ex { get; set; }
        public bool EnableStack { get; set; } = true;
        public bool IgnorSysStack { get; set; } = true;
        public StackTrace StackInfo { get; set; }
    }
}
