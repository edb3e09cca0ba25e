/*
 * Placeholder action that does nothing: run returns 0, so execute always marks it successful, and
 * it has no inputs to fill and no result view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace JaltaNex.Action
{
    class DummyAction : ActionBase
    {
        /// <summary>
        /// Hides the base ID; code holding an ActionBase reference reads and writes the base
        /// property instead.
        /// </summary>
        public new int ID { get; set; }

        public override int run(List<ParameterInfo> actionParams)
        {
            return 0;
        }

        public override string getErrorCode()
        {
            return "DUMMY";
        }

        public override bool IsResultDisplayable
        {
            get { return false; }
        }

        public override Control getResultDisplayable()
        {
            return null;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
        }

        public override void onDependentActionExecuted(ActionBase action, bool isSuccess)
        {
        }
    }
}
