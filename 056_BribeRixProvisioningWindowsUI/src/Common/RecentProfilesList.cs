/*
 * Keeps a most-recent-first list of profile paths, loaded from and written back to a text file
 * with one path per line. The relative file name resolves against the process's current directory.
 * The constructor creates the file if it is absent and fills the observable collection. AddAndSave
 * and RemoveAndSave change the collection and then rewrite the whole file through Save. Every
 * method catches and logs its own exceptions, so failures never reach the caller.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace BribeRix.Provisioning.Windows.UI.Common
{
    /// <summary>
    /// Represents a list of recently used profiles
    /// </summary>
    public class RecentProfilesList
    {
        /// <summary>
        /// Cap on the number of entries, enforced only when a new path is added.
        /// </summary>
        private const int MAX_LENGTH = 8;
        private const string FILE_PATH = @"RecentProfiles.txt";

        private ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Guards the file reads and writes; the collection itself is not locked.
        /// </summary>
        private readonly object _fileLock = new object();

        /// <summary>
        /// All recently used profiles
        /// </summary>
        public ObservableCollection<string> Profiles
        {
            get; private set;
        }

        /// <summary>
        /// Ctor; reads file
        /// </summary>
        public RecentProfilesList()
        {
            try
            {
                string[] lines;
                lock (_fileLock)
                {
                    if (!File.Exists(FILE_PATH))
                    {
                        using (File.Create(FILE_PATH))
                        { }
                    }
                    lines = File.ReadAllLines(FILE_PATH);
                }
                // If anything above throws, this line is skipped and Profiles remains null.
                Profiles = new ObservableCollection<string>(lines);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception loading recent profiles list: {0}", ex);
            }
        }

        /// <summary>
        /// Add a profile and save the list
        /// </summary>
        /// <param name="profilePath"></param>
        public void AddAndSave(String profilePath)
        {
            try
            {
                _log.DebugFormat("Adding '{0}' to recent profiles list.", profilePath);
                // Aleady exsists? Move to top
                if (Profiles.Contains(profilePath))
                {
                    Profiles.Remove(profilePath);//only way to remove it is by value, not by index
                    Profiles.Insert(0, profilePath);

                }
                else//insert at top
                {
                    // Example: with 8 entries, adding a new path makes 9, and the last (oldest)
                    // entry is dropped. Moving an existing path to the top never changes the
                    // count.
                    Profiles.Insert(0, profilePath);
                    if (Profiles.Count > MAX_LENGTH)
                    {
                        Profiles.RemoveAt(Profiles.Count - 1); ;
                    }
                }
                Save();
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception adding a profile to the recent profiles list: {0}", ex);
            }
        }

        /// <summary>
        /// Remove a profile and save the list
        /// </summary>
        /// <param name="profilePath"></param>
        public void RemoveAndSave(String profilePath)
        {
            try
            {
                if (Profiles.Contains(profilePath))
                {
                    Profiles.Remove(profilePath);
                }
                // Saves even when the path was not in the list.
                Save();
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception removing a profile from the recent profiles list: {0}", ex);
            }
        }

        /// <summary>
        /// Save the file
        /// </summary>
        private void Save()
        {
            try
            {
                lock (_fileLock)
                {
                    // Overwrites the file in the collection's current order, so after each
                    // successful change the file mirrors the list.
                    File.WriteAllLines(FILE_PATH, Profiles);
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception saving recent profiles list: {0}", ex);
            }
        }
    }
}
