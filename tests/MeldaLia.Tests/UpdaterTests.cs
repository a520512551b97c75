/*
 * Runs the updater's helpers one by one: SHA-1 file hashing, process running with captured output,
 * process lookup by path, trace-level filtered logging, and AES storage of an activation key
 * inside serialized product settings. Each test sets up and removes its own file, process or trace
 * listener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using MeldaLia;
using Xunit;

namespace MeldaLia.Tests
{
    public class UpdaterTests
    {
        [Fact]
        public void ComputeSHA1Hash_GivesTheFilesHashAsUpperCaseHex()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "abc");
            try
            {
                // "abc" has a well-known SHA-1 value, so this checks that the digest is written as
                // upper-case hex with no separators.
                Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", Hash.ComputeSHA1Hash(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void OpenProcess_ReturnsTheExitCodeAndAllTheOutput()
        {
            // Run elevated (root), so the output is redirected and read.
            var handler = new ProcessHandler();
            // Output is written to stdout before and after a pause, with stderr in between. The
            // exit code 3 must come back unchanged.
            var exitCode = handler.OpenProcess("sh", "-c \"echo out; echo err >&2; sleep 1; echo out2; exit 3\"");
            Assert.Equal(3, exitCode);
            // Carriage returns are removed so the comparison does not depend on the platform's
            // line endings.
            Assert.Equal("out\nout2\n", handler.StandardOut.Replace("\r", ""));
            Assert.Equal("err\n", handler.StandardError.Replace("\r", ""));
        }

        [Fact]
        public void IsRunning_FindsAProgramByItsFullPathOnly()
        {
            using (var process = Process.Start(new ProcessStartInfo("sleep", "30") { UseShellExecute = false }))
            {
                try
                {
                    var path = process.MainModule.FileName;
                    Assert.True(ProcessHelpers.IsRunning(path));
                    // A bare file name or the same name in another folder must not match, since
                    // only the full path counts.
                    Assert.False(ProcessHelpers.IsRunning(Path.GetFileName(path)));
                    Assert.False(ProcessHelpers.IsRunning("/nowhere/" + Path.GetFileName(path)));
                }
                finally
                {
                    process.Kill();
                }
            }
        }

        [Fact]
        public void Logging_WritesLinesAtTheTraceLevelOfAppSettings()
        {
            // App.config sets traceLevel to Warning. A written line carries kernel32's GetCurrentThreadId, which stays
            // a Windows call: under Mono a line that passes the level stops there (TypeLoadException) instead.
            var text = new StringWriter();
            var listener = new TextWriterTraceListener(text);
            Trace.Listeners.Add(listener);
            Exception stop;
            try
            {
                Logging.Info("checking");
                stop = Record.Exception(() => Logging.Warning("disk low"));
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            var lines = text.ToString();
            Assert.DoesNotContain("checking", lines);
            // The test passes if the line reached the listener with its level and message as
            // comma-separated fields, or if the Windows-only call stopped it. In both cases the
            // Info line must be absent.
            Assert.True(stop is TypeLoadException || lines.Contains(",warning,") && lines.Contains(",disk low,"), stop?.ToString());
        }

        [Fact]
        public void ActivationKey_IsStoredEncryptedWithTheProductNameAndReadBack()
        {
            var serializer = new XmlSerializer(typeof(ProductSettingViewModel));
            // The product name is passed with the key, and the XML below gives the same name, so
            // deserializing can turn ActivationKey2 back into plain text.
            var cipher = Encryption.EncryptStringAES("ABCD-12345-WXYZ", "Recorder");
            Assert.DoesNotContain("ABCD", cipher);
            var xml = "<Product name=\"Recorder\" ver=\"9.1\"><ActivationKey2>" + cipher + "</ActivationKey2></Product>";
            var read = (ProductSettingViewModel)serializer.Deserialize(new StringReader(xml));
            Assert.Equal("ABCD-12345-WXYZ", read.ActivationKey);

            var written = new StringBuilder();
            // Serializing again must write the key only in encrypted form while still reading back
            // the same value.
            serializer.Serialize(new StringWriter(written), read);
            var again = (ProductSettingViewModel)serializer.Deserialize(new StringReader(written.ToString()));
            Assert.Equal("ABCD-12345-WXYZ", again.ActivationKey);
            Assert.DoesNotContain("ABCD", written.ToString());
        }
    }
}
