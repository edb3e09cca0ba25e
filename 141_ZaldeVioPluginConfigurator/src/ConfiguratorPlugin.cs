/*
 * Keeps configuration sections in step with XML files in a configuration folder: at start every
 * matching file is imported, then a file watcher re-imports a changed file or rescans the folder
 * on create, delete or rename. Each file's MD5 checksum is stored as an ImportedFile so unchanged
 * files are skipped, and each section a file sets is stored as an ImportedSection.
 * _processedSections, refilled from those records, maps each section name to its owning file so
 * two files cannot set one section. Locked files are retried by scheduler timers, and
 * _pendingImports under _locker holds paths whose import is still in flight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.Configurator
{
    [InfrastructurePlugin]
    public class ConfiguratorPlugin : PluginBase
    {
        /// <summary>
        /// Created only when the configuration directory exists; OnStop uses null to tell that
        /// nothing was started.
        /// </summary>
        private FileSystemWatcher Watcher { get; set; }
        /// <summary>
        /// Section name to the path of the file that supplied it; filled by imports and by reading
        /// stored ImportedSection records, and otherwise read and changed under _locker.
        /// </summary>
        private Dictionary<string, string> _processedSections; // { section name, file name }
        /// <summary>
        /// Guards _processedSections and _pendingImports, since FileSystemWatcher raises its events
        /// on thread-pool threads.
        /// </summary>
        private readonly object _locker = new object();
        /// <summary>
        /// Paths whose import is running or waiting on a retry timer; a Changed event for a path
        /// already here is dropped, and DoneImporting removes it.
        /// </summary>
        private readonly List<string> _pendingImports = new List<string>();
        /// <summary>
        /// Delay before a locked file is read again; the constructor sets it to one second.
        /// </summary>
        public TimeSpan RetryInterval { get; set; }

        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public IScheduler Scheduler { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IPersistence Persistence { get; set; }

        /// <summary>
        /// Message table for the numeric log ids this plugin passes to Logger.Write.
        /// </summary>
        public override IEnumerable<LogDescriptor> LogTable
        {
            get { return Logs.GetTable(); }
        }

        public ConfiguratorPlugin()
        {
            RetryInterval = new TimeSpan(0, 0, 0, 1);
        }

        public override void OnStart()
        {
            // Reset on each start; ImportConfiguration refills it from stored ImportedSection
            // records when it reads the previously imported files.
            _processedSections = new Dictionary<string, string>();
            string configDir = GetConfigDirectory();

            // Without the folder nothing is imported and no watcher is created, so file changes go
            // unseen until the next start.
            if (configDir == null)
                return;

            // The scan runs before the watcher is enabled, so files present at start are handled
            // by the scan rather than by events.
            ImportConfiguration();

            // Same file pattern as the folder scan, so the watcher reacts only to files that
            // ImportConfiguration would import.
            Watcher = new FileSystemWatcher(configDir, SystemProperties.Get(DefaultSystemProperties.ConfigFilePattern));
            Watcher.Changed += Watcher_Changed;
            // Delete, create and rename all go to one handler, which treats anything other than
            // Changed as a cue for a full rescan.
            Watcher.Deleted += Watcher_Changed;
            Watcher.Created += Watcher_Changed;
            Watcher.Renamed += Watcher_Changed;
            Watcher.EnableRaisingEvents = true;
        }

        public override void OnStop()
        {
            // OnStart returns before creating a watcher when the folder is missing, so there may
            // be nothing to stop.
            if (Watcher == null) return;

            // Events are switched off before the handlers are removed, so no event fires while the
            // watcher is half torn down.
            Watcher.EnableRaisingEvents = false;
            Watcher.Changed -= Watcher_Changed;
            Watcher.Deleted -= Watcher_Changed;
            Watcher.Created -= Watcher_Changed;
            Watcher.Renamed -= Watcher_Changed;
            Watcher = null;
        }

        /// <summary>
        /// A content change re-imports only that file, one import at a time per path; create,
        /// delete and rename rescan the folder so stored records match the directory.
        /// </summary>
        private void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            Logger.Write(Logs.FileChangedInfo, new object[] { e.FullPath, e.ChangeType.ToString("G") });

            if (e.ChangeType == WatcherChangeTypes.Changed)
            {
                lock (_locker)
                {
                    // The check and the Add sit under one lock, so two concurrent events for one
                    // path cannot both pass and start two imports.
                    if (_pendingImports.Contains(e.FullPath))
                        return;

                    _pendingImports.Add(e.FullPath);
                }

                // Runs outside the lock; the path stays pending until UpdateFileAndSection or
                // ImportFile calls DoneImporting.
                UpdateFileAndSection(e.FullPath);
            }
            else
                ImportConfiguration();
        }

        /// <summary>
        /// Frees a path so the next Changed event for it is acted on; a path not in the list is
        /// ignored.
        /// </summary>
        private void DoneImporting(string fileName)
        {
            lock (_locker)
            {
                if (_pendingImports.Contains(fileName))
                    _pendingImports.Remove(fileName);
            }
        }

        /// <summary>
        /// Drops each section owned by file from _processedSections; when setDefault is true it
        /// first applies an empty Section element, which nulls its parameters, resets its
        /// subsections and clears its lists.
        /// </summary>
        private void SetDefaultValuesForSectionsFrom(string file, bool setDefault)
        {
            // ToArray copies the matching names first, because the loop removes entries from the
            // dictionary being filtered.
            lock (_locker)
            _processedSections.Where(pair => pair.Value == file)
                              .Select(e => e.Key)
                              .ToArray()
                              .Each(sectionName =>
                              {
                                  if (setDefault)
                                      SetSectionValues(sectionName, new XElement("Section"));

                                  _processedSections.Remove(sectionName);
                              });
        }

        /// <summary>
        /// Removes a file that left the folder: its in-memory section ownership, then its stored
        /// ImportedSection records, then its ImportedFile record.
        /// </summary>
        private void DeleteFileAndSection(ImportedFile importedFile, bool setDefault)
        {
            SetDefaultValuesForSectionsFrom(importedFile.FileName, setDefault);
            GetPreviouslyImportedSectionsFrom(importedFile.FileName)
                .Each(section => DeleteImportedSection(section.Id));
            DeleteImportedFile(importedFile.Id);
        }

        /// <summary>
        /// Imports file only when it has no stored checksum or its MD5 differs, then stores the new
        /// checksum. Example: a save that leaves the bytes unchanged gives an equal checksum, so
        /// the path is released and nothing is reapplied.
        /// </summary>
        private void UpdateFileAndSection(string file)
        {
            // Read first because it also refills _processedSections from stored sections, which
            // ImportFile needs to spot sections owned by other files.
            var previouslyImportedFiles = GetPreviouslyImportedFiles();
            byte[] currentChecksum;
            try
            {
                currentChecksum = ComputeMd5(file);
            }
            catch (IOException)
            {
                // A locked file is read again after RetryInterval; a file that is gone is left to
                // the rescan of its Deleted event.
                if (File.Exists(file))
                    Scheduler.CreateTimer("Configurator({0})".Fmt(file), () => UpdateFileAndSection(file), RetryInterval);
                else
                    DoneImporting(file);
                return;
            }
            // Compared after Path.GetFullPath, so relative and absolute spellings of one path
            // match.
            var previouslyImportedFile = previouslyImportedFiles.SingleOrDefault(e => Path.GetFullPath(e.FileName) == Path.GetFullPath(file));

            if (previouslyImportedFile != null && previouslyImportedFile.CheckSum.SequenceEqual(currentChecksum))
            {
                DoneImporting(file);
                return;
            }

            // A fresh record replaces any stored one; its Id comes from the path, so it carries
            // the same key as the earlier record for this file.
            previouslyImportedFile = new ImportedFile { FileName = file, CheckSum = currentChecksum };

            ImportFile(file);
            UpdateImportedFile(previouslyImportedFile);
        }

        /// <summary>
        /// If the ConfigFolder property holds an absolute path, Path.Combine returns it unchanged
        /// and the data folder is ignored.
        /// </summary>
        private string GetConfigDirectory()
        {
            string configFullPath = Path.Combine(SystemProperties.Get(DefaultSystemProperties.DataFolder),
                                                 SystemProperties.Get(DefaultSystemProperties.ConfigFolder));

            if (Directory.Exists(configFullPath))
                return configFullPath;

            Logger.Write(Logs.ConfigDirectoryNotFound, new object[] { configFullPath });
            return null;
        }

        /// <summary>
        /// Full rescan: stored files no longer in the folder have their sections reset and records
        /// deleted, then each present file goes through the checksum test.
        /// </summary>
        private void ImportConfiguration()
        {
            var previouslyImportedFiles = GetPreviouslyImportedFiles();
            string configDir = GetConfigDirectory();

            if (configDir == null)
                return;

            // Sorted by path for a fixed import order; with an empty store, of two files naming
            // one section the one sorting first claims it and the other's copy is refused.
            var files = Directory.GetFiles(configDir, SystemProperties.Get(DefaultSystemProperties.ConfigFilePattern)).OrderBy(name => name);

            // delete files that are not available anymore
            previouslyImportedFiles.Where(@_ => files.All(file => Path.GetFullPath(@_.FileName) != Path.GetFullPath(file))).Each(file => DeleteFileAndSection(file, true));

            // update or create new files
            files.Each(UpdateFileAndSection);

        }

        /// <summary>
        /// Parses file and applies each Section element whose name no other file owns, recording
        /// ownership and an ImportedSection; sections this file supplied before but no longer
        /// contains are reset and forgotten. An IOException schedules another attempt and keeps the
        /// path pending; any other error releases the path and logs it, and sections applied before
        /// the error keep their new values.
        /// </summary>
        private void ImportFile(string file)
        {
            try
            {
                List<KeyValuePair<string, string>> deletedSections = null;

                // The lock covers parsing and every update, so a concurrent import or rescan sees
                // _processedSections before or after this file, never midway. FileShare.None makes
                // the open fail with an IOException while another handle is open, which leads to
                // the retry below.
                lock (_locker)
                using (var fileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    var confElement = XElement.Load(fileStream);
                    // Names are collected before any section is applied, for the removal pass
                    // after the loop.
                    var allSectionsFromThisFile = confElement.Elements("Section").Select(e => e.GetRequiredAttribute("name", false)).ToList();

                    confElement.Elements("Section").Each(
                        sectionElement =>
                        {
                            string sectionName = sectionElement.GetAttribute("name");
                            // Example: if a.xml owns Logging, a Logging section in b.xml is
                            // skipped with a warning naming a.xml, and a.xml's values stay.
                            if (_processedSections.Where(e => e.Value != file).Any(pair => pair.Key == sectionName))
                            {
                                Logger.Write(Logs.InvalidFileWarning, new object[] { file, sectionName, _processedSections[sectionName] });
                                return;
                            }

                            // Ownership is taken even when ConfigurationManager has no such
                            // section, because SetSectionValues then returns without doing
                            // anything.
                            _processedSections[sectionName] = file;
                            SetSectionValues(sectionName, sectionElement);
                            UpdateImportedSection(new ImportedSection { SectionName = sectionName, FileName = file });
                        });

                    // Sections mapped to this file but missing from its current contents, such as
                    // a Section deleted from the file since the last import; ToList copies them
                    // before the loop edits the dictionary.
                    deletedSections = _processedSections.Where(kv => kv.Value == file && allSectionsFromThisFile.Contains(kv.Key) == false).ToList();
                    deletedSections.Each(deletedSection =>
                    {
                        SetSectionValues(deletedSection.Key, new XElement("Section"));
                        _processedSections.Remove(deletedSection.Key);
                        RemoveImportedSection(deletedSection.Key, file);
                    });
                }

                // Reached only after a full parse and apply, which frees the path for later
                // Changed events.
                DoneImporting(file);
                Logger.Write(Logs.SuccessfullyImportedFile, new object[] { file });
            }
            catch (IOException)
            {
                // The path is added if missing, as it is when the rescan rather than the watcher
                // started this import, so watcher events for it are dropped until an attempt
                // succeeds or fails with another error.
                Scheduler.CreateTimer("Configurator({0})".Fmt(file), () => ImportFile(file), RetryInterval);
                lock (_locker)
                {
                    if (!_pendingImports.Contains(file))
                        _pendingImports.Add(file);
                }
            }
            catch (Exception ex)
            {
                // Released on failure so the next change to the file can try again.
                DoneImporting(file);
                Logger.Write(Logs.ErrorImportingFile, new object[] { file });
                Logger.WriteDebug("Importing file {0} failed. Configurations will not be loaded. Error Message: {1}. StackTrace: {2}".Fmt(file, ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Writes the element's values into the live section of that name; a name
        /// ConfigurationManager does not return is ignored.
        /// </summary>
        private void SetSectionValues(string sectionName, XElement sectionElement)
        {
            var section = ConfigurationManager.ReadSection(sectionName);

            if (section == null)
                return;

            ImportConfigurationSection(sectionElement, section);
            ConfigurationManager.UpdateSection(section, true, false, false);
        }

        /// <summary>
        /// Applies one element to a section recursively: parameters, then SubSection elements, then
        /// ListSection elements. An empty element resets the whole tree, which is how sections are
        /// returned to defaults.
        /// </summary>
        public void ImportConfigurationSection(XElement sectionElement, Section section)
        {
            ImportParameters(sectionElement, section);
            ImportSubsections(sectionElement, section);
            ImportListSections(sectionElement, section);
        }

        /// <summary>
        /// Matches Parameter elements to parameters by name, ignoring case. Example: with
        /// parameters A and B and one Parameter element named a with value 1, A becomes 1 and B
        /// gets a null ValueString; elements naming no parameter are ignored.
        /// </summary>
        private void ImportParameters(XElement sectionElement, Section section)
        {
            //find all the parameters that are in the file and update their status
            sectionElement.Elements("Parameter")
                          .Each(parameterNode =>
                          {
                              // SingleOrDefault throws if two parameters share a name when case is
                              // ignored.
                              var parameter = section.Parameters.SingleOrDefault(
                                  p => p.Name.Equals(parameterNode.GetAttribute("name"), StringComparison.InvariantCultureIgnoreCase));

                              if (parameter != null)
                                  parameter.ValueString = parameterNode.GetAttribute("value");
                          });

            // those that are not found any more set to default
            section.Parameters.Where(parameter => sectionElement.Elements("Parameter").All(parameterElement =>
                                                                                           parameterElement.GetAttribute("name").
                                                                                           Equals(parameter.Name, StringComparison.InvariantCultureIgnoreCase) == false))
                              .Each(parameter => parameter.ValueString = null);

        }

        /// <summary>
        /// Recurses into each subsection named by a SubSection element; each subsection without one
        /// is reset by importing an empty element into it.
        /// </summary>
        private void ImportSubsections(XElement sectionElement, Section section)
        {
            sectionElement.Elements("SubSection").Each(subsectionNode =>
            {
                Section subsection = section.SubSections.SingleOrDefault(p => p.Name.Equals(subsectionNode.GetAttribute("name"), StringComparison.InvariantCultureIgnoreCase));
                if (subsection != null)
                    ImportConfigurationSection(subsectionNode, subsection);
            });

            section.SubSections.Where(subsection => sectionElement.Elements("SubSection").All(
                                                                     subsectionElement => subsectionElement.GetAttribute("name").
                                                                                          Equals(subsection.Name, StringComparison.InvariantCultureIgnoreCase) == false)).
                Each(subsection => ImportConfigurationSection(new XElement("SubSection"), subsection));

        }

        /// <summary>
        /// For each ListSection element the list is rebuilt: InternalElements is cleared when not
        /// null, then each child element, whatever its name, becomes a new item filled recursively.
        /// </summary>
        private void ImportListSections(XElement sectionElement, Section section)
        {
            sectionElement.Elements("ListSection").Each(listsectionNode =>
                                                        {
                                                            var listsection = section.ListSubSections.SingleOrDefault(p => p.Name.Equals(listsectionNode.GetAttribute("name"), StringComparison.InvariantCultureIgnoreCase));
                                                            if (listsection != null)
                                                            {
                                                                if (listsection.InternalElements != null)
                                                                {
                                                                    listsection.InternalElements.Clear();
                                                                }

                                                                listsectionNode.Elements().Each(element =>
                                                                {
                                                                    Section item = listsection.Add();
                                                                    ImportConfigurationSection(element, item);
                                                                });
                                                            }
                                                        });

            // Lists the element does not name have their Elements cleared.
            section.ListSubSections.Where(listsection => sectionElement.Elements("ListSection").All(
                                                                     listsectionElement => listsectionElement.GetAttribute("name").
                                                                                          Equals(listsection.Name, StringComparison.InvariantCultureIgnoreCase) == false)).
                Each(listsection => listsection.Elements.Clear());
        }

        /// <summary>
        /// Each store or delete below opens its own session and saves at once, so every record
        /// change stands alone.
        /// </summary>
        private void UpdateImportedFile(ImportedFile importedFile)
        {
            using (IPersistenceSession persistenceSession = Persistence.OpenSession())
            {
                persistenceSession.Store(importedFile);
                persistenceSession.SaveChanges();
            }
        }

        /// <summary>
        /// The Id depends only on the section name, so records for one section supplied by
        /// different files share a key.
        /// </summary>
        private void UpdateImportedSection(ImportedSection importedSection)
        {
            using (IPersistenceSession persistenceSession = Persistence.OpenSession())
            {
                persistenceSession.Store(importedSection);
                persistenceSession.SaveChanges();
            }
        }

        /// <summary>
        /// Matches on both file and section, so a record now held for another file is left alone;
        /// nothing is saved when no record matches.
        /// </summary>
        private void RemoveImportedSection(string sectionName, string file)
        {
            using (IPersistenceSession persistenceSession = Persistence.OpenSession())
            {
                var importedSection = persistenceSession.Query<ImportedSection>()
                      .SingleOrDefault(@_ => @_.FileName == file && @_.SectionName == sectionName);
                if (importedSection == null)
                    return;

                persistenceSession.DeleteById(importedSection.Id);
                persistenceSession.SaveChanges();
            }
        }

        private void DeleteImportedFile(string id)
        {
            using (IPersistenceSession persistenceSession = Persistence.OpenSession())
            {
                persistenceSession.DeleteById(id);
                persistenceSession.SaveChanges();
            }
        }

        /// <summary>
        /// Called by DeleteFileAndSection with Ids from GetPreviouslyImportedSectionsFrom.
        /// </summary>
        private void DeleteImportedSection(string id)
        {
            using (IPersistenceSession persistenceSession = Persistence.OpenSession())
            {
                persistenceSession.DeleteById(id);
                persistenceSession.SaveChanges();
            }
        }

        /// <summary>
        /// ToArray runs the query while the session is still open, before the using block disposes
        /// it.
        /// </summary>
        private IEnumerable<ImportedSection> GetPreviouslyImportedSectionsFrom(string file)
        {
            using (IPersistenceSession persistenceSession = Persistence.OpenSession())
            {
                return persistenceSession.Query<ImportedSection>().Where(@_ => @_.FileName == file).ToArray();
            }
        }

        /// <summary>
        /// Besides returning stored file records, copies each stored section's owner into
        /// _processedSections, so ownership survives restarts; this overwrites entries but removes
        /// none.
        /// </summary>
        private IEnumerable<ImportedFile> GetPreviouslyImportedFiles()
        {
            using (IPersistenceSession persistenceSession = Persistence.OpenSession())
            {
                // check sections as well
                lock (_locker)
                    persistenceSession.Query<ImportedSection>().ToList().ForEach(
                        section => _processedSections[section.SectionName] = section.FileName);

                return persistenceSession.Query<ImportedFile>().ToArray();
            }
        }

        /// <summary>
        /// Returns the 16-byte MD5 of the file content; File.OpenRead throws an IOException when
        /// the file is locked or missing, which UpdateFileAndSection uses to choose between
        /// retrying and giving up.
        /// </summary>
        private byte[] ComputeMd5(string filename)
        {
            using (MD5 md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(filename))
                {
                    return md5.ComputeHash(stream);
                }
            }
        }

    }
}
