/*
 * Keeps promotions as XML documents in a persistence store under the key "Promotions/" plus the
 * promotion id. Active, Priority, Barcode, RedemptionMode, Exclusive, PromotionKind and
 * CountTowardsPromotionLimit are copied out of the XML attributes so queries can filter and sort
 * on them. Promotions arrive one at a time through Store, which validates and then publishes a
 * change message, or in bulk from XML files in the data folder. File imports record each file's
 * last write time under "ImportPromotionRecord/" and skip unchanged files unless forced. OnStart
 * rebuilds the store from the two configured promotion files.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Contracts.PosContracts.Promotion;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using System;
using System.IO;
using File = System.IO.File;

namespace ZaldeVio.Plugin.PromotionTool
{
    /// <summary>
    /// Exported through MEF as IPromotionTool; composition fills the [Import] members, and _log
    /// stays an EmptyLogger until a logger is imported.
    /// </summary>
    [Export(typeof (IPromotionTool))]
    public class PromotionTool : PromotionToolBase
    {
        /// <summary>
        /// Key prefix for import records; only the file name is appended, so same-named files in
        /// different folders share one record and one timestamp.
        /// </summary>
        private const string StorageReference = "ImportPromotionRecord/";
        /// <summary>
        /// Supplies the default promotion file names that the import paths combine with the data
        /// folder.
        /// </summary>
        private readonly Config _config = new Config();

        public Config Config
        {
            get
            {
                return _config;
            }
        }

        [Import]
        private ZaldeVio.Framework.Logging.ILogger _log = new EmptyLogger();
        [Import]
        public ISystemProperties SystemProperties { get; set; }
        [Import]
        internal IPersistence Persistence { get; set; }
        [Import]
        internal IMessageHub MessageHub { get; set; }
        public override IEnumerable<LogDescriptor> LogTable { get { return Logs.Table; } }

        /// <summary>
        /// Runs ReloadPromotionDb, so stored promotions are dropped and re-imported whenever a
        /// configured file's timestamp has changed since the last import.
        /// </summary>
        public override void OnStart()
        {
            _log.WriteDebug("Starting PromotionTool.");

            ReloadPromotionDb();
        }

        /// <summary>
        /// Validation runs before a session opens, so XML that fails ValidateXml throws
        /// ValidationException without anything being written.
        /// </summary>
        public override void Store(XElement promotionXml)
        {
            ValidateXml(promotionXml);
            PromotionRecord promotionRecord;
            using (var session = Persistence.OpenSession())
            {
                promotionRecord = StoreInternal(promotionXml, session);
                session.SaveChanges();
            }
                
            // Published only after SaveChanges and waited on synchronously, so subscribers are
            // notified before Store returns; a non-numeric id is sent as 0.
            MessageHub.PublishAsync(new PromotionChangedMessage
            {
                PromotionId = promotionXml.GetAttribute("id", 0L),
                Active = promotionRecord.Active,
                RedemptionMode = promotionRecord.RedemptionMode
            }).Wait();
        }

        /// <summary>
        /// Builds a record from the XML attributes, keeping the whole element as Promotion, and
        /// adds it to the session without saving; the caller commits. Returns null without storing
        /// when priority, exclusive or countTowardsPromotionLimit cannot be parsed.
        /// </summary>
        private PromotionRecord StoreInternal(XElement promotionXml, IPersistenceSession session)
        {
            var promotionRecord = new PromotionRecord { PromotionId = promotionXml.GetRequiredAttribute("id"), Promotion = promotionXml };
            _log.WriteDebug($"Storing promotion with ID {promotionRecord.PromotionId}");
            // The comparison is exact: a missing status counts as active, but "active" in lower
            // case or any other value makes the record inactive.
            promotionRecord.Active = promotionXml.GetAttribute("status", "ACTIVE") == "ACTIVE";
            string raw = promotionXml.GetAttribute<string>("priority", null);
            // A missing or empty priority becomes 0, the lowest value under the ascending sorts
            // used by the queries.
            if (string.IsNullOrEmpty(raw))
            {
                promotionRecord.Priority = 0;
            }
            else
            {
                int v;
                if (!int.TryParse(raw, out v))
                {
                    _log.Write(Logs.PromotionInvalidValue, promotionRecord.PromotionId, "priority");
                    return null;
                }
                promotionRecord.Priority = v;
            }
            promotionRecord.Barcode = promotionXml.GetAttribute<string>("barcode", null);
            promotionRecord.Image = promotionXml.GetAttribute<string>("image", null);

            raw = promotionXml.GetAttribute("redemptionMode", RedemptionMode.ByBarcode.ToString());
            RedemptionMode rmode;
            // Parsing ignores case; if it fails, rmode keeps the enum's zero value, which is what
            // gets stored.
            Enum.TryParse(raw, true, out rmode);
            promotionRecord.RedemptionMode = rmode;

            raw = promotionXml.GetAttribute<string>("exclusive", null);
            if (string.IsNullOrEmpty(raw))
            {
                promotionRecord.Exclusive = false;
            }
            else
            {
                bool v;
                if (!bool.TryParse(raw, out v))
                {
                    _log.Write(Logs.PromotionInvalidValue, promotionRecord.PromotionId, "exclusive");
                    return null;
                }
                promotionRecord.Exclusive = v;
            }

            raw = promotionXml.GetAttribute("kind", PromotionKind.UnknownPromotion.ToString());
            PromotionKind pKind;
            // As with the redemption mode, an unparseable kind leaves pKind at the enum's zero
            // value.
            Enum.TryParse(raw, true, out pKind);
            promotionRecord.PromotionKind = pKind;

            // Defaults to true when absent, so promotions count toward the limit unless the XML
            // says otherwise.
            raw = promotionXml.GetAttribute<string>("countTowardsPromotionLimit", null);
            if (string.IsNullOrEmpty(raw))
            {
                promotionRecord.CountTowardsPromotionLimit = true;
            }
            else
            {
                bool v;
                if (!bool.TryParse(raw, out v))
                {
                    _log.Write(Logs.PromotionInvalidValue, promotionRecord.PromotionId, "countTowardsPromotionLimit");
                    return null;
                }
                promotionRecord.CountTowardsPromotionLimit = v;
            }
            // The combination is only logged and the record is still stored; such a promotion is
            // then left out of GetExclusivePromotionsIds and included in GetEveryDayPromotionsIds.
            if (!promotionRecord.CountTowardsPromotionLimit && promotionRecord.Exclusive)
            {
                _log.Write(Logs.PromotionMismatchConfig, promotionRecord.PromotionId);
            }

            // The key depends only on the id, so storing a promotion whose id already exists uses
            // the same key as the earlier record.
            session.Store(promotionRecord, "Promotions/" + promotionRecord.PromotionId);
            return promotionRecord;
        }

        /// <summary>
        /// Throws ValidationException on the first bad attribute; only an id is required, and every
        /// other checked attribute is validated only when present.
        /// </summary>
        protected void ValidateXml(XElement promotionXml)
        {
            if (!promotionXml.Attributes().Any(it => it.Name == "id")
                || string.IsNullOrWhiteSpace(promotionXml.Attributes().Single(it => it.Name == "id").Value))
            {
                throw new ValidationException("There should be a valid id attribute.");
            }
            if (promotionXml.Attributes().Any(it => it.Name == "redemptionMode"))
            {
                // Enum.IsDefined with a string needs the exact member name, e.g. "ByBarcode"
                // passes and "bybarcode" throws, while StoreInternal's Enum.TryParse would accept
                // either.
                if (!Enum.IsDefined(typeof (RedemptionMode), promotionXml.Attributes().Single(it => it.Name == "redemptionMode").Value))
                {
                    throw new ValidationException("There should be a valid redemptionMode value.");
                }
            }

            if (promotionXml.Attributes().Any(it => it.Name == "priority"))
            {
                int priority;
                // int.TryParse fails on an empty string, so here priority="" is rejected, whereas
                // StoreInternal reads an empty priority as 0.
                if (!int.TryParse(promotionXml.Attributes().Single(it => it.Name == "priority").Value, out priority))
                {
                    throw new ValidationException("There should be a valid priority value.");
                }
            }

            if (promotionXml.Attributes().Any(it => it.Name == "exclusive"))
            {
                bool exclusivity;
                if (!bool.TryParse(promotionXml.Attributes().Single(it => it.Name == "exclusive").Value, out exclusivity))
                {
                    throw new ValidationException("'exclusive' parameter has an invalid value.");
                }
            }

            if (promotionXml.Attributes().Any(it => it.Name == "countTowardsPromotionLimit"))
            {
                bool countTowardsLimit;
                if (!bool.TryParse(promotionXml.Attributes().Single(it => it.Name == "countTowardsPromotionLimit").Value, out countTowardsLimit))
                {
                    throw new ValidationException("'countTowardsPromotionLimit' parameter has an invalid value.");
                }
            }
        }

        /// <summary>
        /// Returns the stored XML serialized as text, or an empty string when no record has that
        /// id.
        /// </summary>
        public override string LoadPromotionById(string id)
        {
            _log.WriteDebug($"Loading promotion with PromotionId {id}");

            XElement result = null;
            using (var session = Persistence.OpenSession())
            {
                var promotionRecord = session.Load<PromotionRecord>("Promotions/" + id);
                if (promotionRecord != null)
                {
                    result = promotionRecord.Promotion;
                }
            }
            if (result == null)
            {
                return string.Empty;
            }
            return result.ToString();
        }

        /// <summary>
        /// Same as LoadPromotionById, but a record whose stored kind differs from kind also yields
        /// an empty string.
        /// </summary>
        public override string LoadPromotionByIdAndKind(string id, PromotionKind kind)
        {
            _log.WriteDebug($"Loading promotion with PromotionId {id} and kind {kind}");

            XElement result = null;
            using (var session = Persistence.OpenSession())
            {
                var promotionRecord = session.Load<PromotionRecord>("Promotions/" + id);
                if (promotionRecord != null && kind == promotionRecord.PromotionKind)
                {
                    result = promotionRecord.Promotion;
                }
            }
            if (result == null)
            {
                return string.Empty;
            }
            return result.ToString();
        }

        /// <summary>
        /// Returns active promotions with the given redemption mode, lowest priority first, wrapped
        /// in one &lt;Promotions&gt; element. Query errors are logged with the mode and rethrown.
        /// </summary>
        public override string GetPromotionsByRedemptionMode(RedemptionMode mode)
        {
            _log.WriteDebug($"Querying promotion by redemption mode: {mode}");
            XElement result = new XElement("Promotions");
            using (var session = Persistence.OpenSession())
            {
                try
                {
                    var promotions = session.Query<PromotionRecord>()
                        .Where(x => x.Active && x.RedemptionMode == mode)
                        .OrderBy(x => x.Priority)
                        .ToList();
                    result.Add(promotions.Select(r => r.Promotion));
                }
                catch (Exception ex)
                {
                    _log.Write(Logs.QueryPromotionByRedemptionModeError, mode, ex.Message);
                    throw;
                }
            }
            return result.ToString();
        }

        public override IEnumerable<string> GetBarcodePromotions()
        {
            _log.WriteDebug("Querying barcode promotions ids.");
            // Returns the query itself, so it runs when the caller enumerates the result.
            return Persistence.OpenSession().Query<PromotionRecord>().Where(record => record.Active && !string.IsNullOrEmpty(record.Barcode)).Select(@_ => @_.PromotionXml);
        }

        /// <summary>
        /// Selects promotions that are exclusive and count toward the limit, then converts their
        /// string ids to numbers.
        /// </summary>
        public override IEnumerable<long> GetExclusivePromotionsIds()
        {
            _log.WriteDebug("Querying exclusive promotions ids.");

            using (var session = Persistence.OpenSession())
            {
                try
                {
                    var result = session.Query<PromotionRecord>()
                        .Where(x => x.Exclusive && x.CountTowardsPromotionLimit)
                        .Select(x => x.PromotionId)
                        .ToList();
                    // long.Parse runs after the query; an id such as "42" becomes 42, while a
                    // non-numeric id throws FormatException, which is logged and rethrown.
                    return result
                        .Select(long.Parse)
                        .ToList();
                }
                catch (Exception ex)
                {
                    _log.Write(Logs.LoadExclusivePromotionsIds, ex.Message);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// A null or blank filePath means the default promotion file in the data folder. Existing
        /// promotions are kept (clearDb false), and the change message is published even when
        /// nothing was imported.
        /// </summary>
        public override void ImportPromotionsFromFile(string filePath = null, bool forceOverride = false)
        {
            InternalImportPromotionsFromFile(new[] { filePath }, forceOverride, clearDb: false);

            MessageHub.PublishAsync(new PromotionDbChangedMessage());
        }

        private void InternalImportPromotionsFromFile(IEnumerable<string> filePaths, bool forceOverride, bool clearDb)
        {
            var dataFolder = SystemProperties.Get<string>(DefaultSystemProperties.DataFolder);
            // Blank entries become the default file path, and paths whose files do not exist are
            // dropped without any message.
            var filePathList = filePaths.Select(path => string.IsNullOrWhiteSpace(path) ? Path.Combine(dataFolder, Config.PromotionDbFileName.Value) : path)
                .ToList()
                .Where(File.Exists)
                .ToList();
            if (!filePathList.Any())
            {
                _log.WriteDebug("There is no promotion files to import.");
                return;
            }

            _log.WriteDebug("Importing files with promotions. Files: {0}".Fmt(string.Join(", ", filePathList)));

            // All stops at the first file for which CheckFileChange returns true, so import
            // records are checked and saved only up to that file; the list from that file onward
            // is still imported in full.
            if (filePathList.All(file => !CheckFileChange(file, forceOverride)))
            {
                return;
            }

            try
            {
                // The drop happens only once at least one existing file needs importing, so an
                // unchanged or missing set of files leaves the stored promotions in place.
                if (clearDb)
                {
                    _log.WriteDebug("Dropping all promotions from database... (to import new file)");
                    Persistence.DbCommands.DropCollection<PromotionRecord>();
                }

                // Each file is saved in its own session, so files before a failing one stay
                // committed when the exception is rethrown.
                filePathList.ForEach(SavePromotionInDatabaseByPath);
            }
            catch (Exception ex)
            {
                _log.Write(Logs.ImportPromotionFileError, filePathList, ex.Message);
                // CheckFileChange saved the files' import records before the promotions, so they
                // are taken back and the next run imports these files again.
                using (var session = Persistence.OpenSession())
                {
                    filePathList.ForEach(file => session.DeleteById(StorageReference + Path.GetFileName(file)));
                    session.SaveChanges();
                }
                throw;
            }
        }

        /// <summary>
        /// Returns null, not an empty string, when no active promotion has the barcode; if several
        /// do, the first one the query yields is used.
        /// </summary>
        public override string GetPromotionByBarcode(string barcode)
        {
            _log.WriteDebug($"Loading promotion with Barcode {barcode}");

            XElement result = null;
            using (var session = Persistence.OpenSession())
            {
                var promotionRecord = session.Query<PromotionRecord>()
                                                .FirstOrDefault(@record => @record.Active && @record.Barcode == barcode);
                if (promotionRecord != null)
                {
                    result = promotionRecord.Promotion;
                }
            }
            if (result == null)
            {
                return null;
            }
            return result.ToString();
        }

        /// <summary>
        /// Turns a &lt;PromotionData&gt; wrapper into its inner &lt;Promotion&gt; element, changed
        /// in place. The wrapper's priority, status and image fill only attributes the Promotion
        /// lacks, its barcode always overwrites, and its &lt;Language&gt; children go into a
        /// &lt;Languages&gt; element. Example: &lt;PromotionData priority="5"
        /// barcode="X"&gt;&lt;Promotion id="7"/&gt;&lt;/PromotionData&gt; gives &lt;Promotion
        /// id="7" priority="5" image="" barcode="X"&gt;&lt;Languages/&gt;&lt;/Promotion&gt;.
        /// </summary>
        private XElement ParsePromotionDataToPromotion(XElement promotionData)
        {
            var promotion = promotionData.Element("Promotion");
            var barcode = promotionData.GetAttribute<string>("barcode", null);
            var priority = string.Empty;
            var status = string.Empty;
            var image = string.Empty;
            // A wrapper with no Promotion child yields null, which SavePromotionInDatabaseByPath
            // skips.
            if (promotion == null)
            {
                return null;
            }
            if (promotionData.Attribute("priority") != null)
            {
                priority = promotionData.Attribute("priority").Value;
            }
            if (promotionData.Attribute("status") != null)
            {
                status = promotionData.Attribute("status").Value;
            }
            if (promotionData.Attribute("image") != null)
            {
                image = promotionData.Attribute("image").Value;
            }

            // Priority and image are added even when the wrapper lacks them, as empty strings; an
            // empty priority is stored as 0 by StoreInternal.
            if (promotion.Attribute("priority") == null)
            {
                promotion.Add(new XAttribute("priority", priority));
            }
            // Status is added only when non-blank, because a missing status means active in
            // StoreInternal while an empty one would mean inactive.
            if (promotion.Attribute("status") == null && !string.IsNullOrWhiteSpace(status))
            {
                promotion.Add(new XAttribute("status", status));
            }
            if (promotion.Attribute("image") == null)
            {
                promotion.Add(new XAttribute("image", image));
            }

            if (!promotion.HasElement("Languages"))
            {
                promotion.Add(new XElement("Languages"));
            }
            foreach (var language in promotionData.Elements("Language"))
            {
                promotion.Element("Languages")?.Add(language);
            }
            if (barcode != null)
            {
                promotion.SetAttributeValue("barcode", barcode);
            }
            return promotion;
        }

        /// <summary>
        /// Applies a partial update to an already stored promotion; a missing id or an unknown
        /// record is skipped silently. Only status and priority are handled, and the change stays
        /// in the session until the caller calls SaveChanges.
        /// </summary>
        private void ProcessPromotionDataUpdate(XElement promotionDataUpdate, IPersistenceSession session)
        {
            string id = promotionDataUpdate.GetAttribute<string>("id", null);
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }
            var promotionData = session.Load<PromotionRecord>("Promotions/" + id);
            if (promotionData == null)
            {
                return;
            }
            var promotion = promotionData.Promotion;
            if (promotionDataUpdate.HasAttribute("status"))
            {
                promotion.SetAttributeValue("status", promotionDataUpdate.Attribute("status").Value);
                // Uses the same exact "ACTIVE" rule as StoreInternal, so Active stays consistent
                // with the XML.
                promotionData.Active = promotion.GetAttribute("status", "ACTIVE") == "ACTIVE";
            }
            if (promotionDataUpdate.HasAttribute("priority"))
            {
                string rawPriority = promotionDataUpdate.Attribute("priority").Value;
                promotion.SetAttributeValue("priority", rawPriority);
                int priority;
                // An empty priority is 0, as StoreInternal reads it; one that is not a whole
                // number changes only the Promotion XML.
                if (int.TryParse(rawPriority, out priority) || rawPriority == "")
                {
                    promotionData.Priority = priority;
                }
            }
            // Active and Priority on the record follow the Promotion XML, so queries filtering
            // on them see the update.
            promotionData.Promotion = promotion;
        }

        /// <summary>
        /// Returns true when the file should be imported: it has no import record, forceOverride is
        /// set, or its last write time differs exactly from the stored one. When returning true it
        /// saves the new timestamp.
        /// </summary>
        private bool CheckFileChange(string filePath, bool forceOverride)
        {
            string fileName = Path.GetFileName(filePath);
            var timeStamp = File.GetLastWriteTime(filePath);
            _log.WriteDebug($"Checking if file with promotions can be imported. File: {filePath}");
            using (var session = Persistence.OpenSession())
            {
                var importRecord = session.Load<ImportPromotionRecord>(StorageReference + fileName);
                if (importRecord != null && !forceOverride && importRecord.TimeStamp == timeStamp)
                {
                    _log.WriteDebug("Import file already imported. Ignoring file.");
                    return false;
                }
                _log.WriteDebug($"File can be imported. File: {filePath}");
                if (importRecord != null)
                {
                    importRecord.TimeStamp = timeStamp;
                }
                else
                {
                    session.Store(new ImportPromotionRecord { FileName = fileName, TimeStamp = timeStamp }, StorageReference + fileName);
                }
                // The import record is saved before the promotions are written; if the import
                // then throws, InternalImportPromotionsFromFile deletes it again.
                session.SaveChanges();
            }
            return true;
        }

        /// <summary>
        /// Imports one file in a single session committed at the end; if XElement.Load or a store
        /// step throws, nothing from this file is saved.
        /// </summary>
        private void SavePromotionInDatabaseByPath(string filePath)
        {
            using (var session = Persistence.OpenSession())
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                var promotionRecordsXml = XElement.Load(stream);
                // Concat puts every PromotionDataUpdate before every PromotionData regardless of
                // file order, so updates can only reach promotions that were stored before this
                // file is processed.
                foreach (
                    var element in
                        promotionRecordsXml.Elements("PromotionDataUpdate")
                            .Concat(promotionRecordsXml.Elements("PromotionData")))
                {
                    string elementName = element.Name.LocalName;
                    switch (elementName)
                    {
                        case "PromotionData":
                            var promotion = ParsePromotionDataToPromotion(element);
                            if (promotion == null) continue;
                            // A null result from StoreInternal (bad priority or boolean value) is
                            // ignored, so that promotion is skipped after being logged.
                            StoreInternal(promotion, session);
                            break;
                        case "PromotionDataUpdate":
                            ProcessPromotionDataUpdate(element, session);
                            break;
                    }
                }
                session.SaveChanges();
            }
        }

        /// <summary>
        /// Rebuilds the store from both configured files in the data folder, dropping existing
        /// promotions first when a file has changed, and then publishes a database-changed message
        /// even when nothing changed.
        /// </summary>
        public override void ReloadPromotionDb()
        {
            _log.WriteDebug("Loading promotions DB file.");
            var dataFolder = SystemProperties.Get<string>(DefaultSystemProperties.DataFolder);
            var promosDbs = new List<string>
            {
                Path.Combine(dataFolder, Config.PromotionDbFileName.Value),
                Path.Combine(dataFolder, Config.RestaurantPromotionDbFileName.Value)
            };
            InternalImportPromotionsFromFile(promosDbs, false, true);

            MessageHub.PublishAsync(new PromotionDbChangedMessage());
        }

        /// <summary>
        /// Selects promotions that do not count toward the limit, active or not, with ids converted
        /// as in GetExclusivePromotionsIds.
        /// </summary>
        public override IEnumerable<long> GetEveryDayPromotionsIds()
        {
            _log.WriteDebug("Querying EveryDay Promotions ids.");
            using (var session = Persistence.OpenSession())
            {
                try
                {
                    var result = session.Query<PromotionRecord>()
                        .Where(x => !x.CountTowardsPromotionLimit)
                        .Select(x => x.PromotionId)
                        .ToList();
                    return result
                        .Select(long.Parse)
                        .ToList();
                }
                catch (Exception ex)
                {
                    _log.Write(Logs.LoadEveryDayPromotionsIds, ex.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns every active promotion, lowest priority first, wrapped in one &lt;Promotions&gt;
        /// element; query errors are logged and rethrown.
        /// </summary>
        public override string GetPromotionsActiveMode()
        {
            _log.WriteDebug("Querying Active Promotions");
            XElement result = new XElement("Promotions");
            using (var session = Persistence.OpenSession())
            {
                try
                {
                    var promotions = session.Query<PromotionRecord>()
                        .Where(x => x.Active)
                        .OrderBy(x => x.Priority)
                        .ToList();
                    result.Add(promotions.Select(r => r.Promotion));
                    _log.WriteDebug("Acquired " + promotions.Count);
                }
                catch (Exception ex)
                {
                    _log.Write(Logs.QueryPromotionByRedemptionModeError, ex.Message);
                    throw;
                }
            }
            return result.ToString();
        }
    }
}
