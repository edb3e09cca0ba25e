/*
 * Adds helpers to a persistence session: a load that returns a default value instead of throwing,
 * and a query that gathers the keys due for clean-up across the three order entity kinds.
 */
namespace ZaldeVio.Plugin.MobileOrdering {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Framework.Persistence;

  public static class PersistenceExtendesions {
    /// <summary>
    /// Any exception from Load is swallowed and default(T) is returned, which is null for entity
    /// classes.
    /// </summary>
    public static T LoadEntity<T>(this IPersistenceSession session, String key) {
      try {
        return session.Load<T>(key);
      }
      catch (Exception) {
        return default(T);
      }
    }

    /// <summary>
    /// A record qualifies when TimeStampToClean is at or before currentTimeStamp. For example, a
    /// clean-up time of 100 qualifies when the current time is 100.
    /// </summary>
    public static List<String> QueryListOfOrdersToClean<T>(this IPersistenceSession session, Int64 currentTimeStamp) where T : BasicOrderEntity {
      return session.Query<T>()
        .Where(o => currentTimeStamp >= o.TimeStampToClean)
        .Select(_ => _.Key)
        .ToList();
    }

    /// <summary>
    /// Keys come in order: plain, then recalled, then transferred. A key stored in several kinds
    /// appears once per kind.
    /// </summary>
    public static List<String> GetListOfOrdersToClean(this IPersistenceSession session, Int64 currentTimeStamp) {
      var listOfOrdersToClean = new List<String>();

      listOfOrdersToClean.AddRange(QueryListOfOrdersToClean<OrderEntity>(session, currentTimeStamp));
      listOfOrdersToClean.AddRange(QueryListOfOrdersToClean<RecalledOrderEntity>(session, currentTimeStamp));
      listOfOrdersToClean.AddRange(QueryListOfOrdersToClean<TransferredOrderEntity>(session, currentTimeStamp));

      return listOfOrdersToClean;
    }
  }
}
