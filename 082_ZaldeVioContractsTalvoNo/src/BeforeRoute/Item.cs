using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.TalvoNo.BeforeRoute
{
    /// <summary>
    /// An Item within an order
    /// </summary>
    [Serializable]
    [DataContract]
    public class Item
    {
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>
        /// The level.
        /// </value>
        [DataMember]
        public int Level { get; set; }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        [DataMember]
        public int Code { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        [DataMember]
        public int Quantity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deliver early.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is deliver early; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsDeliverEarly { get; set; }

        /// <summary>
        /// Gets or sets items ultimate quantity after all its ancestors' configured quantities are multiplied with itself.
        /// </summary>
        /// <value>
        /// Ultimate quantity.
        /// </value>
        [DataMember]
        public int MultipliedQuantity { get; set; }

        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        [DataMember]
        public IList<Item> Children { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Recurses through Children, so a cycle in the tree would overflow the stack. A null
            // Children makes the LINQ query throw. The quantity shown is MultipliedQuantity, not
            // Quantity; e.g. a child of quantity 2 under a parent of quantity 3 shows q:6.
            return "(i:{0} l:{1} c:{2} q:{3} {4})".Fmt(
                Index, Level, Code, MultipliedQuantity,
                String.Join(Environment.NewLine, from g in Children select g.ToString()));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Item"/> class.
        /// </summary>
        public Item()
        {
            // An empty list that children can be added to. Children is a DataMember, so it is
            // sent on the wire.
            Children = new List<Item>();
        }
    }
}
