/*
 * Defines the persisted records for mobile orders: a shared base holding a key, timestamps, a
 * boundary flag and the order XML; three entity kinds built on it; and a per-date statistics
 * record. TimeStampToClean is the field the clean-up queries compare against the current time.
 */
namespace ZaldeVio.Plugin.MobileOrdering {
  using System;
  using System.Xml.Linq;
  using Framework.Persistence;

  public abstract class BasicOrderEntity {
    [PersistenceKey] public String  Key;
    [Indexed]        public Int64   TimeStamp;
    [Indexed]        public Int64   TimeStampToClean;
    [Indexed]        public Boolean CrossedBoundary;

    public XElement     Order;
  }

  [Entity]
  public class OrderEntity : BasicOrderEntity {
    public OrderEntity() {}
   
    /// <summary>
    /// This is a copy constructor. A null argument leaves every field at its default, and Order is
    /// shared by reference rather than cloned.
    /// </summary>
    public OrderEntity(OrderEntity orderEntity) {
      if(orderEntity != null) {
      Key               = orderEntity.Key;
      Order             = orderEntity.Order;
      TimeStamp         = orderEntity.TimeStamp;
      TimeStampToClean  = orderEntity.TimeStampToClean;
      CrossedBoundary   = orderEntity.CrossedBoundary;
      }
    }
  }

  [Entity]
  public class RecalledOrderEntity : BasicOrderEntity {
    public XElement View;
  }

  [Entity]
  public class TransferredOrderEntity : BasicOrderEntity {}

  [Entity]
  public class InformationEntity {
    /// <summary>
    /// The key is an integer system date, so each date value has a single statistics record.
    /// </summary>
    [PersistenceKey] public Int32 SystemDate;
    public Int64 TotalUniqueOrdersOnStaging;
    public Int64 TotalUniqueOrdersCleanedFromStaging;
    public Int64 TotalOrdersModified;
    public Int64 TotalOrdersFinalized;
    public Int64 TotalTimesOfCheckin;
    public Int64 AverageTimeOfCheckin;

    public InformationEntity() {      
    }
  }
}
