/*
 * Plain data holder for the end of a workflow action: which workflow ran, the current order, grill
 * components, a callback container and an UpdateOrder flag, all settable with no validation.
 */
using System;
using System.Collections.Generic;
using SYROTO.NewPOS.Communication;
using SYROTO.NewPOS.Configuration.Core;
using SYROTO.NewPOS.Entities;

namespace SYROTO.NewPOS.Events
{
    public class WorkflowActionFinishedEventArgs : KioskEventArgs {
        #region Properties
        public WorkflowName WorkflowName { get; set; }
        public Order CurrentOrder { get; set; }
        public IList<GrillComponent> GrillComponents { get; set; }
        public WorkflowCallbackContainer Callback { get; set; }
        public Boolean UpdateOrder { get; set; }
        #endregion Properties
    }
}
