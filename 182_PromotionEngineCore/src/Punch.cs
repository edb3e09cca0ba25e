/*
 * Records a punch as an id, a quantity and a new-card flag, all serialised as attributes, and
 * compares punches by value.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PromotionEngine.Core
{
   [Serializable]
   [DataContract(Name = "Punch")]
   [XmlRoot(ElementName = "Punch")]
   public class Punch
   {
      [DataMember(Name = "id", IsRequired = true)]
      [XmlAttribute("id")]
      public long Id { get; set; }

      [DataMember(Name = "Quantity", IsRequired = true)]
      [XmlAttribute("Quantity")]
      public int Quantity { set; get; }

      [DataMember(Name = "NewCard", IsRequired = false)]
      [XmlAttribute("NewCard")]
      public bool NewCard { set; get; }

      public override bool Equals(object obj)
      {
         if (obj == null || GetType() != obj.GetType())
         {
            return false;
         }
         var punch = (Punch)obj;
         // Equality uses only Id and Quantity; NewCard is ignored, and the exact-type check means
         // an instance of a subclass never equals a plain Punch.
         return punch.Id == Id && punch.Quantity == Quantity;
      }

      public override int GetHashCode()
      {
         // Only Id feeds the hash, truncated to 32 bits; this stays consistent with Equals because
         // equal punches share an Id.
         return (int)Id;
      }
   }
}
