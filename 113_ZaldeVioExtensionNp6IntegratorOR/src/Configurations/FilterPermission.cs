/*
 * Collects the pod, POS and remote-pod permission lists and the deliver-early display flag from
 * each merged service's monitor section, keeps one shared copy of them, and writes that copy into
 * a WAYOFWORK section for every merged service. Setup must run first because Merge reads
 * parameters through the stored plugin instance. All Merge calls should come before Commit, since
 * Commit writes whatever state has built up so far. Service names are appended on every Merge, so
 * merging a service twice commits it twice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Contracts.ORB.Extensions;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.ORB.Extensions;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Configurations
{
    /// <summary>
    /// Treats two TypeAllowed values as equal when their Type.Value matches, so Intersect compares
    /// permissions by type name only; the hash uses the same value to stay consistent with Equals.
    /// </summary>
    public class CompareTypeAllowed : IEqualityComparer<TypeAllowed>
    {
        public bool Equals(TypeAllowed x, TypeAllowed y)
        {
            return x.Type.Value == y.Type.Value;
        }

        public int GetHashCode(TypeAllowed codeh)
        {
            return codeh.Type.Value.GetHashCode();
        }
    }

    [Export(typeof(IFilterPermission))]
    public class FilterPermission : IFilterPermission
    {
        private readonly IList<string> _services;
        private readonly WayOfWorkConfig _wayOfWork;
        private INp6IntegratorPlugin _instance;
        private string _deliveredEarly;

        public FilterPermission()
        {
            _wayOfWork = new WayOfWorkConfig();
            _services = new List<string>();
        }

        public void Setup(INp6IntegratorPlugin instance)
        {
            _instance = instance;
        }


        public void Merge(string service, string monitorType)
        {
            var parameters = _instance.GetServiceSectionParametersUsingSectionComparer(service, monitorType, StringComparer.InvariantCultureIgnoreCase);
            _services.Add(service);

            CalculateAllowedsFilters(parameters, "podAllowed", _wayOfWork.PodAllowed);
            CalculateAllowedsFilters(parameters, "posAllowed", _wayOfWork.PosAllowed);
            CalculateAllowedsFilters(parameters, "remPodAllowed", _wayOfWork.RemPodAllowed);

            var deliveredEarly = parameters.GetValueOrDefault("displayDeliverEarlyOnOrb", string.Empty);
            // An empty or missing value keeps the earlier one, so the last merged service that
            // supplies a non-empty value wins.
            _deliveredEarly = string.IsNullOrEmpty(deliveredEarly) ? _deliveredEarly : deliveredEarly;
        }

        public void Commit()
        {
            // Every merged service receives the same combined lists and the same flag.
            _services.ForEach(service =>
                              {
                                  var configSection = _instance.CreateConfigurationSectionBuilder("WAYOFWORK", service);
                                  configSection.ForListSubSection("PodAllowed", sectionBuilder => FromPermissionConfiguration(sectionBuilder, _wayOfWork.PodAllowed));
                                  configSection.ForListSubSection("PosAllowed", sectionBuilder => FromPermissionConfiguration(sectionBuilder, _wayOfWork.PosAllowed));
                                  configSection.ForListSubSection("RemPodAllowed", sectionBuilder => FromPermissionConfiguration(sectionBuilder, _wayOfWork.RemPodAllowed));
                                  configSection.SetParameter("DisplayDeliverEarlyOnOrb", _deliveredEarly);
                                  configSection.Commit();
                              });
        }

        private void FromPermissionConfiguration(IConfigurationListSectionBuilder sectionBuilder, Framework.Configuration.ListSectionHolder<TypeAllowed> listPosAllowed)
        {
            sectionBuilder.FromCustomEntity(
                () => listPosAllowed.Elements,
                (builder, typeAllowed) => builder.CopyParametersFrom(typeAllowed));
        }

        /// <summary>
        /// A missing or empty parameter leaves the list untouched, so that service does not narrow
        /// the permissions at all.
        /// </summary>
        private void CalculateAllowedsFilters(IDictionary<string, string> parameters, string parameterName, Framework.Configuration.ListSectionHolder<TypeAllowed> listPosAllowed)
        {
            var posAllowed = parameters.GetValueOrDefault(parameterName, string.Empty);
            if (string.IsNullOrEmpty(posAllowed)) return;

            // Splits on '|', so for example "1|2" yields two TypeAllowed entries named through
            // PodTypeAlloweds.GetPodTypeName; the query is lazy until it is enumerated.
            var max = posAllowed.Split('|').Select(allowed => new TypeAllowed(PodTypeAlloweds.GetPodTypeName(allowed)));

            if (listPosAllowed.Any())
            {
                // For example, a stored list {A,B} merged with "B|C" becomes {B}. ToList forces
                // the intersection before Clear runs, because a lazy query over the same list
                // would otherwise see it already emptied. If the intersection is empty, the list
                // stays empty, and the next service with values fills it from scratch.
                max = listPosAllowed.Intersect(max, new CompareTypeAllowed()).ToList();
                listPosAllowed.Elements.Clear();
            }

            max.ForEach(listPosAllowed.Elements.Add);

        }
    }
}
