/*
 * Base for the kiosk's event arguments, adding a sync message id and an attribute reader for
 * derived classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SYROTO.NewPOS.Events
{
    public abstract class KioskEventArgs : EventArgs
    {
        protected KioskEventArgs() { }

        public string SyncMessageID { get; set; }

        /// <summary>
        /// Returns the first matching attribute across the elements in order, converted with
        /// Convert.ChangeType; null elements or no match give default(T), and a value that cannot
        /// convert throws.
        /// </summary>
        protected T GetAttribute<T>(IEnumerable<XElement> elements, string attributeName)
        {
            if (elements == null)
                return default(T);

            var xAttribute = elements.Attributes(attributeName).FirstOrDefault();

            if (xAttribute != null)
            {
                return (T)Convert.ChangeType(xAttribute.Value, typeof(T));
            }

            return default(T);
        }
    }
}
