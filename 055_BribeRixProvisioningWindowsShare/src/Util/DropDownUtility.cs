/*
 * Reads and rewrites the dropdown definitions kept in an XML file under the working directory's
 * Assets folder. Each method loads the whole file as UTF-8 text, deserializes it into a
 * DropdownBase, and then filters its DropdownItems by plugin assembly and, where given, by
 * dropdown name. The two read methods return Result objects, and the save method replaces one
 * dropdown's items and writes the full document back over the same file. Every method catches all
 * exceptions and logs them instead of passing them on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public static class DropDownUtility
    {
        /// <summary>
        /// Begins with a backslash because it is appended straight onto the working directory
        /// string, so C:\App becomes C:\App\Assets\Dropdowns.xml.
        /// </summary>
        private const string DropdownsFilePath = "\\Assets\\Dropdowns.xml";
        private static readonly ILog Log =
                    LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns the entries of one dropdown, chosen by plugin assembly and dropdown name, sorted
        /// by Order. If no dropdown matches, or the file deserializes to nothing, Data is an empty
        /// list and Success stays true.
        /// </summary>
        public static Result<List<DropDownItem>> PopulateDropdownItems(string pluginAssembly, string dropdownName)
        {
            Result<List<DropDownItem>> retVal = new Result<List<DropDownItem>>()
            {
                Success = true,
                ErrorMessage = string.Empty
            };
            try
            {
                // Data is set before any file work, so even the catch path hands back a non-null
                // list.
                retVal.Data = new List<DropDownItem>();

                //Load the file.
                //-------------------------------------------------------------------------
                string fileLoc = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + DropdownsFilePath;
                string text = string.Empty;
                using (var sr = new StreamReader(fileLoc, Encoding.UTF8))
                {
                    text = sr.ReadToEnd();
                }

                //Deserialize the text to an object.
                //-------------------------------------------------------------------------
                var serializer = new XmlSerializer(typeof(Portable.Core.Xml.DropdownBase));
                // The text is turned back into UTF-8 bytes so the serializer reads from a stream
                // that holds the whole document in memory.
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
                {
                    var dropdowns = serializer.Deserialize(stream);
                    if (dropdowns != null)
                    {
                        var dropdownBase = dropdowns as Portable.Core.Xml.DropdownBase;

                        //Only get applications whose drop down name and assembly name match what was called.
                        //But ordered by the Order property of the DropdownItem.
                        //-------------------------------------------------------------------------
                        if (dropdownBase != null)
                            foreach (var item in dropdownBase.DropdownItems.Where(item => item.PluginAssembly == pluginAssembly && item.DropDownName == dropdownName))
                            {
                                // Only the first matching dropdown is used. OrderBy sorts
                                // ascending and keeps file order for ties, so Orders 3, 1, 1 come
                                // out as the two 1s in their original order and then 3.
                                retVal.Data.AddRange(item.Items.OrderBy(i => i.Order));
                                break; //There can only be one dropdown
                            }
                    }
                }

                return retVal;
            }
            catch (Exception e)
            {
                // Exceptions from a missing file or malformed XML end up here; they are logged and
                // the result built so far is returned.
                Log.ErrorFormat("Exception populating the dropdown list: {0}", e);
                return retVal;
            }
        }

        /// <summary>
        /// Returns every dropdown definition whose PluginAssembly equals the argument, as whole
        /// DropdownItemBase entries in file order, without sorting or flattening their items. The
        /// match uses ordinary case-sensitive string equality.
        /// </summary>
        public static Result<List<DropdownItemBase>> GetAllDropdownsByPluginName(string pluginAssembly)
        {
            Result<List<DropdownItemBase>> retVal = new Result<List<DropdownItemBase>>()
            {
                Success = true,
                ErrorMessage = string.Empty
            };

            try
            {
                retVal.Data = new List<DropdownItemBase>();
                //Load the file.
                //-------------------------------------------------------------------------
                string fileLoc = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + DropdownsFilePath;
                string text = string.Empty;
                using (var sr = new StreamReader(fileLoc, Encoding.UTF8))
                {
                    text = sr.ReadToEnd();
                }

                //Deserialize the text to an object.
                //-------------------------------------------------------------------------
                var serializer = new XmlSerializer(typeof(Portable.Core.Xml.DropdownBase));
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
                {
                    var dropdowns = serializer.Deserialize(stream);
                    if (dropdowns != null)
                    {
                        var dropdownBase = dropdowns as Portable.Core.Xml.DropdownBase;
                        if (dropdownBase != null)
                            retVal.Data.AddRange(dropdownBase.DropdownItems.Where(item => item.PluginAssembly == pluginAssembly));
                    }
                }

                return retVal;
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Exception loading dropdowns by plugin name: {0}", e);
                return retVal;
            }
        }

        /// <summary>
        /// Replaces the items of the dropdown matched by assembly and name with new DropDownItem
        /// objects copied from the view models, then serializes the whole document back over
        /// Dropdowns.xml.
        /// </summary>
        public static void SaveDropdownList(IEnumerable<DropdownGridItemViewModel> dropdownItemList, string assembly, string dropdownName)
        {
            try
            {
                //Read the file as a string.
                //----------------------------------------------------------------------------------
                var fileLoc = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + DropdownsFilePath;
                string text;
                // The reader is disposed before the StreamWriter below opens the same path, so the
                // file is not held open twice.
                using (var sr = new StreamReader(fileLoc, Encoding.UTF8))
                {
                    text = sr.ReadToEnd();
                }

                //Deserialize it from a ste of XML to an object model.
                //----------------------------------------------------------------------------------
                var serializer = new XmlSerializer(typeof(Portable.Core.Xml.DropdownBase));
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
                {
                    //Load the dropdowns as an object.
                    var dropdowns = serializer.Deserialize(stream);
                    if (dropdowns != null)
                    {
                        //Cast them back to their true object.
                        var dropdownBase = dropdowns as Portable.Core.Xml.DropdownBase;
                        if (dropdownBase != null)
                        {
                            //Find the dropdown in the list.
                            var itemInList = dropdownBase.DropdownItems.FirstOrDefault(dropdown => dropdown.PluginAssembly == assembly && dropdown.DropDownName == dropdownName);

                            //Update the dropdown.
                            if (itemInList != null)
                            {
                                // Items are stored in the order the caller enumerates them and are
                                // not sorted here; PopulateDropdownItems sorts by Order when
                                // reading.
                                itemInList.Items.Clear();
                                foreach (var item in dropdownItemList)
                                {
                                    itemInList.Items.Add(new DropDownItem()
                                    {
                                        DisplayName = item.DisplayName,
                                        Order = item.Order,
                                        Value = item.Value
                                    });
                                }
                            }

                            //Save the file and close out.
                            using (var updatedFile = new StreamWriter(fileLoc))
                            {
                                // dropdowns and dropdownBase are the same object, so the edits
                                // above are written out. When no dropdown matched, the file is
                                // still rewritten with the content just read.
                                serializer.Serialize(updatedFile, dropdowns);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown, and the method returns normally.
                Log.ErrorFormat("Exception saving dropdown list: {0}", e);
            }
        }
    }
}
