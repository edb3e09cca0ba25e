using System;
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace ZaldeVio.Framework.Common.Wrappers.Process
{
    /// <summary>The members of <see cref="System.Diagnostics.Process"/> that the kernel uses, behind an interface.</summary>
    public interface IProcess : IDisposable
    {
        int Id { get; }
        IntPtr Handle { get; }
        ProcessStartInfo StartInfo { get; set; }
        bool EnableRaisingEvents { get; set; }
        bool HasExited { get; }
        int ExitCode { get; }

        event DataReceivedEventHandler ErrorDataReceived;
        event DataReceivedEventHandler OutputDataReceived;
        event EventHandler Exited;

        bool Start();
        void BeginErrorReadLine();
        void BeginOutputReadLine();
        void Kill();
    }

    public interface IProcessFactory
    {
        /// <summary>A new process object, not started.</summary>
        IProcess Create();

        /// <summary>The running process with the given id.</summary>
        IProcess GetProcess(int processId);
    }

    [Export(typeof(IProcessFactory))]
    public class ProcessFactory : IProcessFactory
    {
        public IProcess Create()
        {
            return new ProcessWrapper(new System.Diagnostics.Process());
        }

        public IProcess GetProcess(int processId)
        {
            return new ProcessWrapper(System.Diagnostics.Process.GetProcessById(processId));
        }
    }

    public class ProcessWrapper : IProcess
    {
        private readonly System.Diagnostics.Process _process;

        public ProcessWrapper(System.Diagnostics.Process process)
        {
            _process = process;
        }

        public int Id => _process.Id;
        public IntPtr Handle => _process.Handle;
        public ProcessStartInfo StartInfo { get => _process.StartInfo; set => _process.StartInfo = value; }
        public bool EnableRaisingEvents { get => _process.EnableRaisingEvents; set => _process.EnableRaisingEvents = value; }
        public bool HasExited => _process.HasExited;
        public int ExitCode => _process.ExitCode;

        public event DataReceivedEventHandler ErrorDataReceived
        {
            add => _process.ErrorDataReceived += value;
            remove => _process.ErrorDataReceived -= value;
        }

        public event DataReceivedEventHandler OutputDataReceived
        {
            add => _process.OutputDataReceived += value;
            remove => _process.OutputDataReceived -= value;
        }

        public event EventHandler Exited
        {
            add => _process.Exited += value;
            remove => _process.Exited -= value;
        }

        public bool Start() => _process.Start();
        public void BeginErrorReadLine() => _process.BeginErrorReadLine();
        public void BeginOutputReadLine() => _process.BeginOutputReadLine();
        public void Kill() => _process.Kill();
        public void Dispose() => _process.Dispose();
    }
}
