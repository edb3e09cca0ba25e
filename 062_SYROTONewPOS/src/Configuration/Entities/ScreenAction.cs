namespace SYROTO.NewPOS.Configuration.Entities
{
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using Core;

    using Action = SYROTO.NewPOS.Configuration.Entities.Action;

    /// <summary>
    /// Represents an action of a screen that starts a POS workflow with its parameters.
    /// </summary>
    public class ScreenAction : Action, ICloneable
    {
        /// <summary>
        /// Default action used by Clone; starts with no workflow and no parameters, run on
        /// activation.
        /// </summary>
        public ScreenAction()
        {
            this.WorkflowParameters = new SerializableDictionary<string, string>();
            this.Workflow = string.Empty;
            this.Type = ActionType.OnActivate;
        }

        /// <summary>
        /// Creates a new instance of the class <see cref="ScreenAction"/>.
        /// </summary>
        /// <param name="action">The XML element from which to generate the object.</param>
        /// <param name="parent">The screen that owns the action.</param>
        /// <param name="originalXDoc">The XML document containing the given element.</param>
        public ScreenAction(XElement action, Screen parent, XDocument originalXDoc)
        {
            try
            {
                // Missing "type" falls back to None; an unknown name makes Enum.Parse throw, which
                // is rethrown below. Case is ignored.
                this.Type = (ActionType)Enum.Parse(typeof(ActionType), DbUtils.RetrieveAttribute(action, "type", ActionType.None.ToString()), true);
                this.Workflow = DbUtils.RetrieveAttribute(action, "workflow", string.Empty);
                this.WorkflowParameters = new SerializableDictionary<string, string>();
                // Any action whose workflow name equals the workflow of the shared show-price key
                // (the part before its "$"-joined parameter names) is forced to OnLoad. Case is ignored.
                if (Global.SharedContext.Get("KEY_WF_CSO_SHOWPRICE") != null && Global.SharedContext.Get("KEY_WF_CSO_SHOWPRICE").Split('$')[0].Trim().Equals(this.Workflow, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.Type = ActionType.OnLoad;
                }

                // Descendants finds Parameter elements at any depth, not just direct children.
                var parameters = action.Descendants("Parameter");
                foreach (var parameter in parameters)
                {
                    // A repeated parameter name makes Add throw, which aborts the whole action.
                    // Missing names or values become empty strings.
                    this.WorkflowParameters.Add(DbUtils.RetrieveAttribute(parameter, "name", string.Empty), DbUtils.RetrieveAttribute(parameter, "value", string.Empty));
                }
            }
            catch (Exception ex)
            {
                // Wraps every parse failure with the owning screen number; parent must not be null
                // or this line itself throws.
                throw new ConfigurationException(string.Format("Error creating screen action for screen number {0}.", parent.Number), ex);
            }
            
        }

        /// <summary>
        /// Copies the parameter dictionary so edits to the clone do not reach this action; the
        /// strings are shared, which is harmless since strings are immutable.
        /// </summary>
        public object Clone()
        {
            var newParams = new SerializableDictionary<string, string>();
            foreach (var item in this.WorkflowParameters)
            {
                newParams.Add(item.Key, item.Value);
            }

            return new ScreenAction()
            {
                Type = this.Type,
                Workflow = this.Workflow,
                WorkflowParameters = newParams
            };
        }
    }
}
