/*
 * Finds processes named explorer or idevsutil whose owner matches the current Windows user's SID
 * and kills them, returning whether any were killed. For idevsutil it also kills every descendant,
 * walking parent IDs obtained from WMI. Exceptions are swallowed throughout.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using System.Management;
using System.Security.Principal;
using System.Threading;

namespace Sync {
    public class RestartExplorer {

        /// <summary>
        /// Returns true if at least one explorer process owned by the current user was killed; an
        /// exception ends the loop and returns whatever was set so far.
        /// </summary>
        private bool ExplorerExeKill() {
            bool bResult = false;
            try {
                if (Process.GetProcessesByName("explorer").Length > 0) {
                    foreach (Process p in Process.GetProcessesByName("explorer")) {
                        bool isCurrUsrProc = IsCurrentUserProcess(p.Id);
                        if (isCurrUsrProc) {
                            p.Kill();
                            p.Close();
                            bResult = true;
                        }
                    }
                }
            } catch (Exception) {
            }
            return bResult;
        }

        /// <summary>
        /// Unlike the explorer case, each matching process is killed together with its whole child
        /// tree.
        /// </summary>
        public bool EvsUtilExeKill() {
            bool bResult = false;
            try {
                if (Process.GetProcessesByName("idevsutil").Length > 0) {
                    foreach (Process p in Process.GetProcessesByName("idevsutil")) {
                        bool isCurrUsrProc = IsCurrentUserProcess(p.Id);
                        if (isCurrUsrProc) {
                            KillProcessTree(p);
                            p.Close();
                            bResult = true;
                        }
                    }
                }
            } catch (Exception) {
            }
            return bResult;
        }
        /// <summary>Kill a process, and all of its children, grandchildren, etc.</summary>
        /// <param name="root">Process to kill.</param>
        private void KillProcessTree(Process root) {
            if (root != null) {
                List<Process> killList = new List<Process>();
                // Searches one snapshot of all processes, so children started after this call are
                // not found.
                GetProcessAndChildren(Process.GetProcesses(), root, killList, 1);
                // Descendants are added before their parent, so children die before the root; one
                // failed Kill does not stop the rest.
                foreach (Process t in killList) {
                    try {
                        t.Kill();
                    } catch (Exception) {
                    }
                }
            }
        }

        /// <summary>Get the parent process ID (PID) of a process.</summary>
        /// <param name="p">Process handle.</param>
        /// <returns>The parent PID or 0.</returns>
        private int GetParentProcessId(Process p) {
            // Returns 0 when the WMI lookup fails, so that process is never matched as a child of
            // the root.
            int parentId = 0;

            try {
                ManagementObject mo = new ManagementObject("win32_process.handle='" + p.Id + "'");
                mo.Get();
                parentId = Convert.ToInt32(mo["ParentProcessId"]);
            } catch (Exception ex) {
                Console.WriteLine(ex.ToString());
                parentId = 0;
            }
            return parentId;
        }

        /// <summary>Get a process and its children (i.e. tree below it).</summary>
        /// <param name="plist">Process list.</param>
        /// <param name="parent">The process to kill.</param>
        /// <param name="output">List of processes.</param>
        /// <param name="indent">For reporting, how deep a process is.</param>
        private void GetProcessAndChildren(Process[] plist, Process parent,
                                          List<Process> output, int indent) {

            foreach (Process p in plist) {
                // Each call queries WMI once per process in plist, so a 3-process tree over a
                // 200-process snapshot makes 600 queries.
                if (GetParentProcessId(p) == parent.Id) {
                    GetProcessAndChildren(plist, p, output, indent + 1);
                }
            }

            output.Add(parent);
        }


        private bool IsCurrentUserProcess(int ProcessID) {
            string owner = string.Empty;
            ProcessHelper.ExGetProcessInfoByPID(ProcessID, out owner);
            // Compares the owner string from ProcessHelper with the current user's SID string; an
            // empty owner gives false.
            if (owner == WindowsIdentity.GetCurrent().User.Value)
                return true;
            return false;
        }
        private void StartExplorerExe() {


            try {
                Process.Start("explorer.exe");
            } catch (Exception) {
            }


        }

        public void RestartExplorerExe() {
            // The kill result is ignored and the thread then blocks for 1000 ms.
            ExplorerExeKill();
            Thread.Sleep(1000);

        }

    }
}
