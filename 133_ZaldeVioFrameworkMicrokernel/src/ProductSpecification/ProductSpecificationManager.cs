/*
 * Checks an installation against a product specification file. The file is loaded together with an
 * RSA public key taken from an embedded certificate. The framework bundle's version is compared
 * with the running assembly's version, and each plugin or driver directory is hashed and compared
 * with the hash recorded for it. Everything is computed lazily on first use and then cached, so
 * the file is read and the directories are hashed at most once per instance, and only after MEF
 * has set the imports. Debug mode skips all checks. The class also answers whether a path lies
 * under a known plugin or driver directory, including directories added at run time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Remoting;
using System.Collections.ObjectModel;
using ZaldeVio.Lib.BuildSpecification.Models;
using ZaldeVio.Lib.BuildSpecification.Services;
using ZaldeVio.Framework.Common.Wrappers.Assembly;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Utility.Xml;
using ZaldeVio.Framework.Microkernel.Extensions;
using ZaldeVio.Framework.Microkernel.Wrappers;
using ZaldeVio.Framework.Microkernel.Wrappers.IO;

namespace ZaldeVio.Framework.Microkernel.ProductSpecification
{
    [Export(typeof(IProductSpecificationManager))]
    public class ProductSpecificationManager : MarshalByRefObject, IProductSpecificationManager
	{
		private const string ProductSpecificationFileName = "productSpecification.xml";
		/// <summary>
		/// Shared empty list returned when there is no specification. It is created on first use,
		/// without locking.
		/// </summary>
		private static ReadOnlyCollection<ItemContext> _emptyReadyCollection;

		private readonly Lazy<Boolean> _isValid;
		private readonly Lazy<IHashComputer> _hashComputer;
		private readonly Lazy<BuildSpecification> _buildSpecification;
		private readonly Lazy<ReadOnlyCollection<ItemContext>> _items;
		private readonly List<DirectoryInfo> _addedItemDirectories;

        [Import]
        public ILogger Logger { get; set; }

        [Import]
	    public ISystemProperties SystemProperties { get; set; }

        [Import]
	    public IHashComputerFactory HashComputerFactory { get; set; }

        [Import]
	    public IXElementFactory XElementFactory { get; set; }

        [Import]
	    public IAssemblyFactory AssemblyFactory { get; set; }

        [Import]
	    public IFile File { get; set; }

        [Import]
	    public IDirectory Directory { get; set; }

        [Import]
	    public IBuildSpecificationFactory BuildSpecificationFactory { get; set; }

        public Boolean IsValid
        {
            get { return _isValid.Value; }
        }

        public ProductSpecificationManager()
		{
			// The lazies only capture delegates here. They must not be read before the imports are
			// set, because the delegates call import properties.
			_buildSpecification = new Lazy<BuildSpecification>(LoadBuildSpecification);
			_hashComputer = new Lazy<IHashComputer>(() => HashComputerFactory.CreateNew());
			_items = new Lazy<ReadOnlyCollection<ItemContext>>(LoadItems);
			// With the default Lazy mode, an exception thrown by ProductKeptItsIntegrity is
			// cached, and every later read of IsValid rethrows it.
			_isValid = new Lazy<Boolean>(ProductKeptItsIntegrity);
			_addedItemDirectories = new List<DirectoryInfo>();
		}

		private IHashComputer HashComputer
		{
			get { return _hashComputer.Value; }
		}

		private IEnumerable<ItemContext> Items
		{
			get { return _items.Value; }
		}

		private BuildSpecification BuildSpecification
		{
			get { return _buildSpecification.Value; }
		}

		private static ReadOnlyCollection<ItemContext> EmptyReadOnlyCollection
		{
			get { return _emptyReadyCollection ?? (_emptyReadyCollection = new List<ItemContext>().AsReadOnly()); }
		}

		public Boolean IsValidItemPath(FileSystemInfo itemInfo)
		{
			// Debug is read with false as its default, so a missing property means the checks
			// apply.
			if (SystemProperties.Get(DefaultSystemProperties.Debug, false))
				return true;

			// A path counts when its full path starts with some item directory's full path,
			// ignoring case. For example, Plugins\Sales\a.dll lies under Plugins\Sales.
			if ((Items.Select(a => a.Directory).Concat(_addedItemDirectories)).Any(a => itemInfo.FullName.StartsWith(a.FullName, StringComparison.InvariantCultureIgnoreCase)))
				return true;

			// A path outside every known directory is logged twice: as debug text and as a
			// numbered entry.
			Logger.WriteDebug(string.Format("The path {0} is invalid accordingly to the product specification.", itemInfo.FullName).SurroundWith('*'));
			Logger.Write(2414004, new Object[] { itemInfo.FullName });

			return true;
		}

		public void AddValidItemDirectory(DirectoryInfo itemDirectoryInfo)
		{
			// Added directories count for IsValidItemPath at once, but they never enter the
			// integrity check.
			_addedItemDirectories.Add(itemDirectoryInfo);
		}

        public override Object InitializeLifetimeService()
        {
            // Returning null gives this remoting object an unlimited lease, so proxies to it do
            // not expire.
            return null;
        }

		private ReadOnlyCollection<ItemContext> LoadItems()
		{
            // Only Plugin and Driver items are kept. Each ItemContext hashes its directory as it
            // is built, and ToList forces that, so the first read of Items hashes every such
            // directory.
            var items = BuildSpecification == null ? null : from a in BuildSpecification.Items where (a.Type == ItemType.Plugin || a.Type == ItemType.Driver) select CreateItem(a);
			// A missing specification yields the empty list, never null.
			return items?.ToList().AsReadOnly() ?? EmptyReadOnlyCollection;
        }

		private BuildSpecification LoadBuildSpecification()
		{
			// The file name is relative, so it is looked up against the current directory.
			if (!File.Exists(ProductSpecificationFileName))
			{
				Logger.WriteDebug(string.Format("The file {0} does not exists.", ProductSpecificationFileName).SurroundWith('*'));
				Logger.Write(2414001, new Object[] { ProductSpecificationFileName });

				return null;
			}

			var doc = XElementFactory.Load(ProductSpecificationFileName);
			// The cast to RSA throws if the embedded certificate holds a key of another kind.
			var x509Certificate2 = new X509Certificate2(Resource.x509certificate_public);

			Exception ex;
		    BuildSpecification bs;

			if (BuildSpecificationFactory.TryLoadFromXml(doc, (System.Security.Cryptography.RSA)x509Certificate2.PublicKey.Key, out bs, out ex))
				return bs;

			Logger.WriteDebug(string.Format("Failed to load the product specification from file {0}.", ProductSpecificationFileName).SurroundWith('*'), ex);
			Logger.Write(2414002, new Object[] { ProductSpecificationFileName });

			return null;
		}

		private Boolean ProductKeptItsIntegrity()
		{
			if (SystemProperties.Get(DefaultSystemProperties.Debug, false))
			{
				Logger.WriteDebug("NP# running in debug mode, product specification validation will be ignored.".SurroundWith('*'));
				return true;
			}

            // A missing or unloadable specification fails the check outright.
            if (BuildSpecification == null)
                return false;

			var wrongFrameworkVersionReasons = GetWrongFrameworkVersionReasons();
			var invalidItemReasons = GetInvalidItemReasons();
			// ToArray runs both lazy sequences once, so the directory checks and the version
			// lookup happen here and not again when the reasons are joined.
			var allReasons = wrongFrameworkVersionReasons.Concat(invalidItemReasons).ToArray();

			if (!allReasons.Any())
				return true;

			// The reasons go one per line into the debug text and space-separated into the
			// numbered entry.
			Logger.WriteDebug("NP# product does not match the product specification. Reasons: {0}".Fmt(allReasons.Join("\r\n")).SurroundWith('*'));
			Logger.Write(2414003, new Object[] { allReasons.Join(" ") });

			return false;
		}

		private IEnumerable<String> GetWrongFrameworkVersionReasons()
		{
			// The bundle is found by package name, ignoring case. An item with no package never
			// matches.
			var frameworkBundle = BuildSpecification.Items.FirstOrDefault(a => a.Type == ItemType.Package && (a.Package?.Equals("ZaldeVio.Framework.Bundle", StringComparison.InvariantCultureIgnoreCase) ?? false));
			if (frameworkBundle == null)
			{
				yield return string.Format("It was impossible to find the NP# Version in the {0} file.", ProductSpecificationFileName);
				yield break;
			}

			var currentVersion = AssemblyFactory.GetExecutingAssembly().GetName().Version;
			var expectedVersion = frameworkBundle.Version;

			// Anything but an exact match yields one reason that names both versions.
			if (currentVersion.Equals(expectedVersion))
				yield break;

			yield return string.Format("The NP# Framework version is invalid accordingly to the {0} file. Current version: ({1}), expected version: ({2}).", ProductSpecificationFileName, currentVersion, expectedVersion);
		}

		private IEnumerable<String> GetInvalidItemReasons()
		{
			// The wording tells a missing directory apart from one whose hash differs. For
			// example, it reads "The Driver Base.Printer 2.1 is missing." when no directory
			// exists.
			return from itemContext in Items where !itemContext.HashMatches
				   select string.Format("The {0} {1} {2} {3}.", itemContext.Item.Type, itemContext.Item.Package, itemContext.Item.Version, Directory.Exists(itemContext.Directory.FullName) ? "is invalid" : "is missing");
		}

        private ItemContext CreateItem(Item a)
        {
            return new ItemContext(a, HashComputer, Directory);
        }

        /// <summary>
        /// Holds an item's resolved directory and whether its hash matched when it was built, so
        /// later changes on disk go unnoticed.
        /// </summary>
        private struct ItemContext
		{
			public ItemContext(Item item, IHashComputer hashComputer, IDirectory directoryAbstraction)
				: this()
			{
				Item = item;
				Directory = GetItemDirectory(item);
				HashMatches = CheckDirectoryHash(item, Directory, hashComputer, directoryAbstraction);
			}

			public Item Item { get; }

			public DirectoryInfo Directory { get; }

			public Boolean HashMatches { get; }

			private static DirectoryInfo GetItemDirectory(Item item)
			{
				var type = (item.Type == ItemType.Plugin) ? "Plugins" : "Drivers";
				// The directory is named after the last dot-separated part of the package, or the
				// whole package if it has no dot. For example, Plugin A.B.Sales maps to
				// Plugins\Sales, and every non-Plugin item maps under Drivers. The path is
				// relative to the current directory.
				var name = item.Package.Substring(item.Package.LastIndexOf(".", StringComparison.Ordinal) + 1);
				return new DirectoryInfo(Path.Combine(type, name));
			}

			private static Boolean CheckDirectoryHash(Item item, DirectoryInfo directory, IHashComputer hashComputer, IDirectory directoryAbstraction)
			{
				// A missing directory fails without being hashed.
				return directoryAbstraction.Exists(directory.FullName) && item.Hash == hashComputer.Compute(directory);
			}
		}
	}
}
