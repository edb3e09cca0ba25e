/*
 * Describes a persistence index. The non-generic base records the document and reduce-result types
 * so definitions can be handled without type arguments. The generic form takes those types from
 * its parameters and holds Map and Reduce expression trees plus the set of indexed member
 * expressions. The single-parameter form uses the document type as its own reduce result.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System;

namespace ZaldeVio.Framework.Persistence
{
    public abstract class PersistenceIndexDefinition
    {
        protected PersistenceIndexDefinition(Type indexDocumentType, Type indexReduceResultType)
        {
            IndexDocumentType = indexDocumentType;
            IndexReduceResultType = indexReduceResultType;
        }

        public string IndexName
        {
            get; set;
        }

        public Type IndexDocumentType
        {
            get; private set;
        }

        public Type IndexReduceResultType
        {
            get; private set;
        }
    }

    public class PersistenceIndexDefinition<TDocument, TReduceResult> : PersistenceIndexDefinition
    {
        /// <summary>
        /// The constructor is protected, so this two-parameter form is used only through subclasses
        /// such as the one-parameter form below.
        /// </summary>
        protected PersistenceIndexDefinition()
            : base(typeof(TDocument), typeof(TReduceResult))
        {
        }

        public Expression<Func<IEnumerable<TDocument>, System.Collections.IEnumerable>> Map
        {
            get; set;
        }

        public Expression<Func<IEnumerable<TReduceResult>, System.Collections.IEnumerable>> Reduce
        {
            get; set;
        }

        public ISet<Expression<Func<TReduceResult, object>>> Indexes
        {
            get; set; 
        }
    }

    public class PersistenceIndexDefinition<TDocument> : PersistenceIndexDefinition<TDocument, TDocument>
    {
    }
}
