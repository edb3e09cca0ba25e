/*
 * Registers media repositories with MediaDb for one service: the data folder first, then the
 * service's UserInterface imagesSource, then any added repositories. Relative paths are resolved
 * against the data folder. Repositories must be added before Configure to take part, and each
 * Configure call registers the data folder again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.MediaDb;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Services
{
    [Export(typeof(IMediaDbManager))]
    public class MediaDbManager : IMediaDbManager
    {
        private readonly IList<string> _repositories;
        [Import] internal ISystemProperties SystemProperties;
        [Import] internal IMediaDb MediaDb;
        public MediaDbManager()
        {
            _repositories = new List<string>();
        }

        public void AddRepository(string path)
        {
            _repositories.Add(path);
        }

        public void Configure(INp6IntegratorPlugin instance, string service)
        {
            SetPosDataSource();
            SetImagesSource(instance, service);
        }

        private void SetImagesSource(INp6IntegratorPlugin instance, string serviceIdentifier)
        {
            const string UiSectionName = "UserInterface";
            var sources = new List<string>();

            var parameter = instance.GetServiceSectionParametersUsingSectionComparer(serviceIdentifier, UiSectionName, StringComparer.InvariantCultureIgnoreCase);
            string path;
            // Leaves path null when the key is absent; null and blank entries are dropped below.
            parameter.TryGetValue("imagesSource", out path);
            sources.Add(path);
            // Distinct removes repeated added paths only; an imagesSource equal to one of them is
            // still registered twice.
            sources.AddRange(_repositories.Distinct());
            var medias = sources.Where(repository => !string.IsNullOrWhiteSpace(repository));
            foreach (var repository in medias)
            {
                AddImageSource(repository);
            }
        }

        private void AddImageSource(string path)
        {
            var dataFolder = SystemProperties.Get(DefaultSystemProperties.DataFolder, null as string);
            // Rooted paths are used as given; a relative path such as "images" becomes the data
            // folder joined with "images".
            var pathCombined = Path.IsPathRooted(path) ? path : Path.Combine(dataFolder, path);
            MediaDb.AddMediaRepository(pathCombined, string.Empty);
        }

        private void SetPosDataSource()
        {
            var dataFolder = SystemProperties.Get(DefaultSystemProperties.DataFolder, null as string);
            MediaDb.AddMediaRepository(dataFolder, string.Empty);
        }
    }
}
