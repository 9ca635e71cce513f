/*
 * Keeps one process-wide error log as a text file in the app data directory, reached through the
 * static Instance. Every AddRecord, AddExceptionRecord and Start overload ends in the
 * five-argument AddRecord. That method formats the line, echoes it to the console and appends it
 * with a timestamp while holding FileLock. GetLog reads the file under the same lock. The returned
 * Tasks are already complete, because all the work runs synchronously on the calling thread; the
 * Start variants only discard them.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Skeleton.Mobile.Framework.Error.Log
{
    public class ErrorLog
    {
        private const string FileName = "errorlog.txt";

        private static readonly object FileLock = new object();

        public static ErrorLog Instance { get; } = new ErrorLog();

        private static string LogPath => Path.Combine(FileSystem.AppDataDirectory, FileName);

        public Task AddRecord(ErrorTypes type, string message, string source = null, string description = null, bool isCritical = false)
        {
            // Example: type Error, message "x" and isCritical true give "Error ! x"; adding source
            // "S" and description "D" makes it "Error ! x | S | D".
            string line = $"{type}{(isCritical ? " !" : "")} {message}";
            if (!string.IsNullOrEmpty(source))
            {
                line += " | " + source;
            }
            if (!string.IsNullOrEmpty(description))
            {
                line += " | " + description;
            }
            // Only the text before the first newline reaches the console, so a multi-line
            // exception shows one line there while the file keeps all of it.
            Console.WriteLine("[log] " + line.Split(Environment.NewLine)[0]);

            lock (FileLock)
            {
                Directory.CreateDirectory(FileSystem.AppDataDirectory);
                File.AppendAllText(LogPath, $"{DateTime.Now:O} {line}{Environment.NewLine}");
            }
            return Task.CompletedTask;
        }

        public Task AddRecord(ErrorTypes type, string message, bool isCritical)
        {
            return this.AddRecord(type, message, null, null, isCritical);
        }

        public Task AddRecord(ErrorTypes type, string message, string source, bool isCritical)
        {
            return this.AddRecord(type, message, source, null, isCritical);
        }

        public Task AddExceptionRecord(bool isCritical, Exception ex)
        {
            return this.AddRecord(ErrorTypes.Error, ex.ToString(), isCritical);
        }

        public Task AddExceptionRecord(bool isCritical, string message, Exception ex)
        {
            return this.AddRecord(ErrorTypes.Error, message + ": " + ex, isCritical);
        }

        public void StartAddRecord(ErrorTypes type, string message, string source = null, string description = null, bool isCritical = false)
        {
            _ = this.AddRecord(type, message, source, description, isCritical);
        }

        public void StartAddRecord(ErrorTypes type, string message, bool isCritical)
        {
            _ = this.AddRecord(type, message, isCritical);
        }

        public void StartAddRecord(ErrorTypes type, string message, string source, bool isCritical)
        {
            _ = this.AddRecord(type, message, source, isCritical);
        }

        public void StartAddExceptionRecord(bool isCritical, Exception ex)
        {
            _ = this.AddExceptionRecord(isCritical, ex);
        }

        public Task<string> GetLog()
        {
            lock (FileLock)
            {
                // A missing file gives an empty string instead of an exception.
                return Task.FromResult(File.Exists(LogPath) ? File.ReadAllText(LogPath) : string.Empty);
            }
        }
    }
}
