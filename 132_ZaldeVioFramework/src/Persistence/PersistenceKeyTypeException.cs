/*
 * Exception stating that a persistence key property must be of type Int32; the type name is
 * formatted into the message text and not kept in fields.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Persistence
{
    [Serializable]
    public class PersistenceKeyTypeException : Exception
    {
        public PersistenceKeyTypeException()
            : this(String.Format("Persistence key property must be of type {0}", typeof(Int32)))
        {            
        }

        /// <summary>
        /// For property "Id" the message reads "Persistence key property (Id) must be of type
        /// System.Int32".
        /// </summary>
        public PersistenceKeyTypeException(string propertyName)
            : base(String.Format("Persistence key property ({0}) must be of type {1}", propertyName, typeof(Int32))) 
        {
        }

        public PersistenceKeyTypeException(string propertyName, Exception inner) : base(String.Format("Persistence key property ({0}) must be of type {1}", propertyName, typeof(Int32)), inner) 
        {
        }

        protected PersistenceKeyTypeException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context) 
        {
        }
    }
}
