using System;
using System.Diagnostics;

namespace OmniProcesses {
    /// <summary>
    /// Thin helpers for killing and starting processes by name or path.
    /// </summary>
    public class Processes {
        /// <summary>
        /// The name is lowercased and ".exe" removed because GetProcessesByName expects a bare
        /// name; ".bat" launchers are mapped to the "kit" process they start. Kill errors are
        /// swallowed, so a missing or protected process does nothing.
        /// </summary>
        public void StopProcess(string ProcessName)
        {   
            // if a .bat, change to kit
            if (ProcessName.ToLower().EndsWith(".bat"))
            {
                ProcessName = "kit";
            }

            ProcessName = ProcessName.ToLower().Replace(".exe", "");

            foreach (Process process in Process.GetProcessesByName(ProcessName))
            {
                try
                {
                    // The whole tree is killed so child processes don't keep files locked.
                    process.Kill(entireProcessTree: true);
                }
                catch{}
            }
            
        }

        /// <summary>
        /// With Wait true, blocks until exit and frees the handle; redirected output is drained and
        /// dropped meanwhile so the child can't block on a full pipe. Otherwise the Process object is
        /// left to the runtime and redirected streams are never read.
        /// </summary>
        public void StartProcess(string FileName, string Arguments = "", bool Wait = false, bool RedirectOutput = false, ProcessWindowStyle Style = ProcessWindowStyle.Normal)
        {
            Process proc = new Process();  
            proc.StartInfo.FileName = FileName;
            proc.StartInfo.Arguments = Arguments;
            proc.StartInfo.WindowStyle = Style;
            proc.StartInfo.RedirectStandardError = RedirectOutput;
            proc.StartInfo.RedirectStandardInput = RedirectOutput;
            proc.StartInfo.RedirectStandardOutput = RedirectOutput;


            proc.Start();
                        
            if (Wait)
            {
                if (RedirectOutput)
                {
                    proc.BeginOutputReadLine();
                    proc.BeginErrorReadLine();
                }
                proc.WaitForExit();
                proc.Close();
            }
        }
    }
}
