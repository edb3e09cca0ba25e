/*
 * Base of the pod kinds: public static fields hold one shared instance per kind, and a reflected
 * list of them maps a pod number to its kind, by explicit cast or by Create.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public abstract class PodType
    {
        /// <summary>
        /// GetFields returns only public fields, so this private list leaves itself out; the Select
        /// is lazy, so field values are read at each lookup, after all initializers have run.
        /// </summary>
        private static readonly IEnumerable<PodType> _podTypes = typeof(PodType).GetFields().Select(x => (PodType)x.GetValue(null));

        public static PodType DRIVE_THRU = new DriveThru();
        public static PodType WALK_THROUGH = new WalkThrough();
        public static PodType DELIVERY = new Delivery();
        public static PodType COLDKIOSK = new ColdKiosk();
        public static PodType GALVEREL = new GalveRel();
        public static PodType OBVIRIO = new ObviRio();
        public static PodType COLDKIOSK_DRINK = new ColdKioskDrink();
        public static PodType CSO = new Cso();
        public static PodType HOT = new Hot();
        public static PodType LOCAL = new Local();
        public static PodType LORREVEX = new Lorrevex();
        public static PodType CHIPOTLE = new Chipotle();
        public static PodType PRIDENEX = new PrideNex();
        public static PodType ZENLELIA = new Zenlelia();
        public static PodType POD_UNDEFINED = new PodUndefined();

        /// <summary>
        /// Being a property, each read builds a new FrontCounter for one order's data, and it is
        /// absent from the reflected list.
        /// </summary>
        public static PodType FRONT_COUNTER => new FrontCounter();

        public abstract int Pod { get; }

        public abstract string Name { get; }

        public abstract string DisplayName { get; }

        public abstract bool ShowTableTagInformation();

        public abstract string GetTableTagId();

        public abstract string GetComposedPodInformation();

        public abstract string GetOrbNumber();

        public static explicit operator PodType(int pod)
        {
            // Returns null when no listed kind has that pod number.
            return _podTypes.FirstOrDefault(x => x.Pod == pod);
        }

        protected virtual void FillTypeProperties(View view) { }

        public static PodType Create(View view)
        {
            // Kinds from the list are shared, and the base FillTypeProperties does nothing to
            // them; an unmatched pod gets a fresh front counter instead.
            var type = _podTypes.FirstOrDefault(x => x.Pod == view.Pod) ?? FRONT_COUNTER;
            type.FillTypeProperties(view);
            return type;
        }
    }
}
