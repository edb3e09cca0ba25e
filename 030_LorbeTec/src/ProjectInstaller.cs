/*
 * Registers the service for installation and, once it is installed, changes its configuration
 * through the modAPI functions. The constructor runs the designer setup, then sets the account to
 * LocalSystem. The AfterInstall handler opens the service control manager, locks its database and
 * opens the service by name. It then sets the process type, the description and the failure
 * actions. Finally it frees the action buffer and releases the service handle, the lock and the
 * manager handle in that order. Any exception in the handler is caught and dropped, so the
 * installation carries on.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;
using System.ServiceProcess;


namespace LorbeTec
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
            // This runs after InitializeComponent, so it overrides any designer setting. The
            // LocalSystem account needs no credentials, so Username and Password stay null.
            serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            serviceProcessInstaller1.Username = null;
            serviceProcessInstaller1.Password = null;

        }



        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {

            // A handle of 0 means it was never opened. The finally block releases a handle only
            // when it holds a value, so an early failure skips the releases that were not needed.
            int scman = 0;
            int Lock = 0;
            int schService = 0;


            modAPI.SERVICE_DESCRIPTION SD;
            modAPI.SERVICE_FAILURE_ACTIONS lpInfo;
            modAPI.SC_ACTION[] actions = new modAPI.SC_ACTION[3];

            IntPtr lpInfoPtr = new IntPtr();

            try
            {
                scman = modAPI.OpenSCManagerA(null, null, modAPI.ServiceControlManagerType.SC_MANAGER_ALL_ACCESS);
                // The lock is taken before any configuration change. It is released in finally,
                // after the service handle and before the manager handle.
                Lock = modAPI.LockServiceDatabase(scman);
                schService = modAPI.OpenServiceA(scman, "LorbeTecService", modAPI.ACCESS_TYPE.SERVICE_ALL_ACCESS);

                //SERVICE_INTERACTIVE_PROCESS = 256
                //SERVICE_WIN32_OWN_PROCESS = 16
                modAPI.ChangeServiceConfigA(schService, modAPI.ServiceType.SERVICE_WIN32_OWN_PROCESS | modAPI.ServiceType.SERVICE_INTERACTIVE_PROCESS, -1, -1, null, null, 0, null, null, null, null);

                SD.lpDescription = "Online Veri Transferi Client Servisi";

                modAPI.ChangeServiceConfig2A(schService, modAPI.InfoLevel.SERVICE_CONFIG_DESCRIPTION, ref SD);

                // 10 * 60 = 600 seconds, so the failure count goes back to zero after ten minutes
                // with no failures.
                lpInfo.dwResetPeriod = 10 * 60;
                lpInfo.lpRebootMsg = "Service failed to start! Rebooting...";
                lpInfo.lpCommand = "";
                lpInfo.cActions = actions.Length;

                //Action For First Failure
                actions[0].Delay = 60 * 1000; // 1 minutes
                actions[0].SCActionType = modAPI.SC_ACTION_TYPE.SC_ACTION_RESTART; // Restart Service

                //Action For Second Failure
                actions[1].Delay = 60 * 1000; // 1 minutes
                actions[1].SCActionType = modAPI.SC_ACTION_TYPE.SC_ACTION_RESTART; // Restart Service
                
                //Action For Subsequent Failures
                actions[2].Delay = 60 * 1000; // 1 minutes
                actions[2].SCActionType = modAPI.SC_ACTION_TYPE.SC_ACTION_RESTART; // Restart Service

                
                // Allocates Marshal.SizeOf(SC_ACTION) * 3 bytes of unmanaged memory and copies the
                // managed array into it, because the struct carries the actions as a pointer. The
                // buffer has to live until ChangeServiceConfig2A has returned, which is why it is
                // freed only in finally.
                lpInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(modAPI.SC_ACTION))*3);
                modAPI.CopyMemory(lpInfoPtr, actions, Marshal.SizeOf(typeof(modAPI.SC_ACTION))*3);
                lpInfo.lpsaActions = lpInfoPtr.ToInt32();

                
                modAPI.ChangeServiceConfig2A(schService, modAPI.InfoLevel.SERVICE_CONFIG_FAILURE_ACTIONS, ref lpInfo);
            }
            catch (Exception ex)
            {

                
            }
            finally
            {
                Marshal.FreeHGlobal(lpInfoPtr);

                if (schService > 0)
                    modAPI.CloseServiceHandle(schService);

                if (Lock > 0)
                    modAPI.UnlockServiceDatabase(Lock);

                if (scman != 0)
                    modAPI.CloseServiceHandle(scman);
               
            }
        }
    }
}
