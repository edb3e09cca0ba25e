/*
 * Shows status splash windows while a service named GUM works through its stages, then ends the
 * process. At startup it checks for the HKLM SOFTWARE\GUM registry key and a running GUM service,
 * and only with both does it enter a polling loop. Each pass rereads the "Installation Status" and
 * "Status Message" values from that key. It then shows a one-second checking window followed by a
 * three-second status window. The loop ends only once the status reads "100", and the process then
 * exits with code 0.
 */
using System;
using System.Windows;
using System.ServiceProcess;
using Microsoft.Win32;
namespace GumMonitoring
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		protected override void OnStartup(StartupEventArgs e)
		{
			bool bShowSplash = true;
			// Set by cases "0" to "4" and read only by case "5", so the reboot window appears only
			// if an earlier stage was seen during this run.
			bool bStarted = false;
			string sInstallStatus = "";
			string sStatusMsg = "";

			// The key stays open for the whole loop, so each pass reads the values as they are at
			// that moment.
			RegistryKey rk_GUM_Key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\GUM");
			if (rk_GUM_Key == null)
			{
				bShowSplash = false;
			}
			else
			{
				ServiceController sc = new ServiceController("GUM");
				// The service state is checked only here, so a service that stops later does not
				// end the loop.
				if (sc.Status != ServiceControllerStatus.Running)
				{
					bShowSplash = false;
				}
			}
				
			while (bShowSplash == true)
			{
				Splash screen1 = new Splash();
				screen1.StatusMessage = "Checking GUM installation status...";
				screen1.ShowMessage();
				screen1.Show();
				// Sleep blocks the UI thread, so the windows cannot repaint or respond while the
				// code waits.
				System.Threading.Thread.Sleep(1000);
				screen1.Hide();

				// Reads the current status of GUM operations
				if (rk_GUM_Key != null)
				{
					Object oStatus = rk_GUM_Key.GetValue("Installation Status");
					if (oStatus != null)
					{
						sInstallStatus = oStatus.ToString();
					}
					else
					{
						// A missing status value is treated as "0", which shows the starting
						// window.
						sInstallStatus = "0";
					}
					Object oMsg = rk_GUM_Key.GetValue("Status Message");
					if (oMsg != null)
					{
						// If the value later disappears, sStatusMsg keeps the text from the
						// previous pass.
						sStatusMsg = oMsg.ToString();
					}
				}

				// A non-empty message is shown instead of the stage text, except at "100", which
				// always reaches the switch so the loop can end; for example, status "3" with
				// message "Copying" shows "Copying".
				if ( (sStatusMsg.Trim() == "") || (sInstallStatus == "100") )
				{
					#region statement commentary
					//-----------------------------------
					//	Installation Status (REGISTRY)
					//-----------------------------------
					//   0.  GUM service starting
					//   1.	 GUM service started
					//   2.  BO connection done
					//   3.  Update manifest (for checkin agent version) retrieved and analyzed
					//   4.  GSUS installation done
					//   5.  GUM updates installation done
					//	 100 GUM service finished. Time to kill this process.
					//-----------------------------------
					#endregion

					switch (sInstallStatus)
					{
					case "0":
						Splash screen2 = new Splash();
						screen2.StatusMessage = "The GUM service is starting...";
						screen2.ShowMessage();
						screen2.Show();
						System.Threading.Thread.Sleep(3000);
						screen2.Hide();
						bStarted = true;
						break;

					case "1":
						Splash screen3 = new Splash();
						screen3.StatusMessage = "The GUM service started";
						screen3.ShowMessage();
						screen3.Show();
						System.Threading.Thread.Sleep(3000);
						screen3.Hide();
						bStarted = true;
						break;

					case "2":
						Splash screen4 = new Splash();
						screen4.StatusMessage = "(GUM) Connecting to the BO PC...";
						screen4.ShowMessage();
						screen4.Show();
						System.Threading.Thread.Sleep(3000);
						screen4.Hide();
						bStarted = true;
						break;

					case "3":
						Splash screen5 = new Splash();
						screen5.StatusMessage = "(GUM) Analyzing update packages...";
						screen5.ShowMessage();
						screen5.Show();
						System.Threading.Thread.Sleep(3000);
						screen5.Hide();
						bStarted = true;
						break;

					case "4":
						Splash screen6 = new Splash();
						screen6.StatusMessage = "(GUM) Installing updates...";
						screen6.ShowMessage();
						screen6.Show();
						System.Threading.Thread.Sleep(3000);
						screen6.Hide();
						bStarted = true;
						break;

					case "5":
						// For example, if the first pass already reads "5", nothing is shown and
						// the next pass starts right after the one-second check.
						if (bStarted == true)
						{
							Splash screen8 = new Splash();
							screen8.StatusMessage = "(GUM) Rebooting...";
							screen8.ShowMessage();
							screen8.Show();
							System.Threading.Thread.Sleep(3000);
							screen8.Hide();
						}
						break;

					case "100":
						Splash screen9 = new Splash();
						screen9.StatusMessage = "(GUM) Finished execution";
						screen9.ShowMessage();
						screen9.Show();
						System.Threading.Thread.Sleep(3000);
						screen9.Hide();
						// This is the loop's only exit.
						bShowSplash = false;
						break;

					default:
						Splash screen7 = new Splash();
						screen7.StatusMessage = "(GUM) Waiting to finish execution";
						screen7.ShowMessage();
						screen7.Show();
						System.Threading.Thread.Sleep(3000);
						screen7.Hide();
						break;
					}
				}
				else
				{
					Splash screen11 = new Splash();
					// The registry text is shown exactly as stored.
					screen11.StatusMessage = sStatusMsg;
					screen11.ShowMessage();
					screen11.Show();
					System.Threading.Thread.Sleep(3000);
					screen11.Hide();
				}
			}

			// GUM is finished. Kill the garbage.
			System.Environment.Exit(0);
		}
	}
}
