/*
 * Builds a button's action either with defaults or by parsing an XML action element. The type
 * attribute becomes an ActionType, the workflow attribute becomes the workflow name, and each
 * Parameter element below the action becomes a name/value entry. Both parsing constructors wrap
 * any failure in ConfigurationException; the second puts the parent button's Number in the
 * message. Clone returns a copy with its own parameter map.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using SYROTO.NewPOS.Configuration.Core;
using System;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Configuration.Entities
{
    public class ButtonAction : Action, ICloneable
    {
        /// <summary>
        /// The defaults are OnClick, an empty workflow and an empty map, so an action built here
        /// never has a null parameter map.
        /// </summary>
        public ButtonAction()
        {
            WorkflowParameters = new SerializableDictionary<string, string>();
            Workflow = string.Empty;
            Type = ActionType.OnClick;
        }

        public ButtonAction(XElement action)
        {
            try
            {
                // Parsing ignores case, so type="onclick" yields OnClick. A missing attribute
                // falls back to the name of ActionType.None, and an unknown name makes Enum.Parse
                // throw, which the catch turns into ConfigurationException.
                Type = (ActionType)(Enum.Parse(typeof(ActionType), DbUtils.RetrieveAttribute(action, Attributes.Type, ActionType.None.ToString()), true));
                Workflow = DbUtils.RetrieveAttribute(action, Attributes.Workflow, string.Empty);
                WorkflowParameters = new SerializableDictionary<string, string>();

                // Descendants matches Parameter elements at any depth, whether or not they sit
                // inside a Parameters element. A missing name or value attribute becomes an empty
                // string.
                var parameters = action.Descendants(Parameters.Parameter);

                foreach (XElement item in parameters)
                {
                    WorkflowParameters.Add(DbUtils.RetrieveAttribute(item, Attributes.Name, string.Empty), DbUtils.RetrieveAttribute(item, Attributes.Value, string.Empty));
                }
            }
            catch (Exception e)
            {
                throw new ConfigurationException(String.Format("Error creating button action for button number."), e);
            }
        }

        public ButtonAction(XElement action, Screen parentScreen, Button parentButton, XDocument originalXDoc) {
            try
            {
                Type = (ActionType)(Enum.Parse(typeof(ActionType), DbUtils.RetrieveAttribute(action, Attributes.Type, ActionType.None.ToString()), true));
                Workflow = DbUtils.RetrieveAttribute(action, Attributes.Workflow, string.Empty);
                WorkflowParameters = new SerializableDictionary<string, string>();

                var parameters = action.Descendants(Parameters.Parameter);

                foreach (XElement item in parameters)
                {
                    WorkflowParameters.Add(DbUtils.RetrieveAttribute(item, Attributes.Name, string.Empty), DbUtils.RetrieveAttribute(item, Attributes.Value, string.Empty));
                }
            }
            catch (Exception e)
            {
                throw new ConfigurationException(String.Format("Error creating button action for button number {0}.", parentButton.Number), e);
            }
        }

        /// <summary>
        /// Each entry is copied into a new map, so adding or removing parameters on the copy leaves
        /// this action's map unchanged. Keys and values are strings and are shared.
        /// </summary>
        public object Clone() {
            SerializableDictionary<string, string> workflowParameters = new SerializableDictionary<string, string>();

            foreach (KeyValuePair<string, string> kvp in this.WorkflowParameters)
            {
                workflowParameters.Add(kvp.Key, kvp.Value);
            }

            return new ButtonAction() { 
                                        Type = Type, 
                                        Workflow = Workflow,
                                        WorkflowParameters = workflowParameters
                                        };
        }
    }
}
