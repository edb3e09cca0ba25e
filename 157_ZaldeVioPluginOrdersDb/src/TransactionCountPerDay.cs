/*
 * Defines the "PaidTcPerDay" map-reduce index over sales, which counts paid sales per calendar
 * day. TransactionCountPerPeriod queries it through the shared Instance. The map emits one row per
 * paid sale, and the reduce folds rows that share a date into one row. For example, three paid
 * sales on one day give three rows with Count 1, and the reduce turns them into one row with Count
 * 3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.OrdersDb
{
    /// <summary>
    /// Row shape of both map output and reduce output, so the reduce can also take its own results
    /// as input.
    /// </summary>
    public class TransactionCountPerDay
    {
        public DateTime Date { get; set; }
        public int Count { get; set; }
    }

    public class TransactionCountPerDayIndexDefinition : PersistenceIndexDefinition<Contracts.PosContracts.OrdersDb.Objects.Sale, TransactionCountPerDay>
    {
        public static readonly TransactionCountPerDayIndexDefinition Instance =
            new TransactionCountPerDayIndexDefinition();

        public TransactionCountPerDayIndexDefinition()
        {
            IndexName = "PaidTcPerDay";
            var documents = 
                Expression.Parameter(typeof(IEnumerable<Contracts.PosContracts.OrdersDb.Objects.Sale>), "documents");
            var document =
                Expression.Parameter(typeof(Contracts.PosContracts.OrdersDb.Objects.Sale), "document");
            // Built as an expression tree equal to documents.Where(d => (int)d.SaleStatus ==
            // (int)SaleStatus.Paid).Select(d => new TransactionCountPerDay { Date =
            // d.SaleDate.Date, Count = 1 }). Taking the Date part drops the time of day, so every
            // sale is keyed by its day.
            Map = Expression.Lambda<Func<IEnumerable<Contracts.PosContracts.OrdersDb.Objects.Sale>, IEnumerable>>(

                Expression.Call(
                    typeof(Enumerable),
                    "Select",
                    new[] { typeof(Contracts.PosContracts.OrdersDb.Objects.Sale), typeof(TransactionCountPerDay) },
                    Expression.Call(
                        typeof(Enumerable),
                        "Where",
                        new[] { typeof(Contracts.PosContracts.OrdersDb.Objects.Sale) },
                        documents,
                        Expression.Lambda<Func<Contracts.PosContracts.OrdersDb.Objects.Sale, Boolean>>(
                            Expression.Equal(
                                Expression.Convert(Expression.Property(document, typeof(Contracts.PosContracts.OrdersDb.Objects.Sale).GetMethod("get_SaleStatus")), typeof(int)),
                                Expression.Convert(Expression.Constant(Contracts.PosContracts.OrdersDb.Objects.SaleStatus.Paid), typeof(int))
                            ),
                            document
                        )
                    ),
                    Expression.Lambda<Func<Contracts.PosContracts.OrdersDb.Objects.Sale, TransactionCountPerDay>>(
                        Expression.MemberInit(
                            Expression.New(typeof(TransactionCountPerDay)),
                            Expression.Bind(
                                typeof(TransactionCountPerDay).GetMethod("set_Date"),
                                Expression.Property(Expression.Property(document, typeof(Contracts.PosContracts.OrdersDb.Objects.Sale).GetMethod("get_SaleDate")), typeof(DateTime).GetMethod("get_Date"))
                            ),
                            Expression.Bind(
                                typeof(TransactionCountPerDay).GetMethod("set_Count"),
                                Expression.Constant(1)
                            )
                        ),
                        document
                    )
                ), documents
            );

            // Groups rows by Date and adds up their Count values; adding counts, not rows, keeps
            // totals right when already-reduced rows come back in.
            Reduce = results =>
                from result in results
                group result by result.Date into g
                select new TransactionCountPerDay { Date = g.Key, Count = g.Sum(x => x.Count) };
        }
    }
}
