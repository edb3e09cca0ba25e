using System;
using Xunit;
using ZaldeVio.Contracts.OperatorStatistics;

namespace ZaldeVio.Plugins.Tests
{
    public class OperatorStatisticsTests
    {
        private static readonly DateTime Day = DateTime.Today;

        [Fact]
        public void An_update_is_read_back_for_its_day_and_operator()
        {
            using (var kernel = PluginKernel.Start("OperatorStatistics"))
            {
                var statistics = kernel.Channel<IOperatorStatistics>();
                statistics.UpdateStatistics(new OperatorStatisticData { BusinessDay = Day, OperatorId = "op1", Promotions = 2, Reductions = 1 });

                var got = statistics.GetStatistics(Day, "op1");
                Assert.Equal(new object[] { Day, "op1", 2, 1 }, new object[] { got.BusinessDay, got.OperatorId, got.Promotions, got.Reductions });
            }
        }

        [Fact]
        public void Updates_for_one_day_and_operator_add_up_and_others_stay_apart()
        {
            using (var kernel = PluginKernel.Start("OperatorStatistics"))
            {
                var statistics = kernel.Channel<IOperatorStatistics>();
                statistics.UpdateStatistics(new OperatorStatisticData { BusinessDay = Day, OperatorId = "op1", Promotions = 2, Reductions = 1 });
                statistics.UpdateStatistics(new OperatorStatisticData { BusinessDay = Day, OperatorId = "op1", Promotions = 3, Reductions = 4 });
                statistics.UpdateStatistics(new OperatorStatisticData { BusinessDay = Day, OperatorId = "op2", Promotions = 7 });
                statistics.UpdateStatistics(new OperatorStatisticData { BusinessDay = Day.AddDays(-1), OperatorId = "op1", Reductions = 9 });

                var op1 = statistics.GetStatistics(Day, "op1");
                Assert.Equal(new[] { 5, 5 }, new[] { op1.Promotions, op1.Reductions });
                Assert.Equal(7, statistics.GetStatistics(Day, "op2").Promotions);
                Assert.Equal(9, statistics.GetStatistics(Day.AddDays(-1), "op1").Reductions);
                // No record yet: an empty one for the day, operator left unset.
                var none = statistics.GetStatistics(Day, "op3");
                Assert.Equal(new object[] { Day, null, 0, 0 }, new object[] { none.BusinessDay, none.OperatorId, none.Promotions, none.Reductions });
            }
        }
    }
}
