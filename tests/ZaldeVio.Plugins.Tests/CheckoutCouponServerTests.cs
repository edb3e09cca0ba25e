using System;
using Xunit;
using ZaldeVio.Contracts.PosContracts.CheckoutCoupon;

namespace ZaldeVio.Plugins.Tests
{
    // 162 PromotionTool serves promotion 1001 of PosData/promotion-db.xml (names en-US "Free coffee", es "Cafe gratis").
    public class CheckoutCouponServerTests
    {
        private static PluginKernel Start() => PluginKernel.Start("CheckoutCouponServer", "PromotionTool");

        private static CheckoutCouponData Generate(ICheckoutCouponServer server, int startDays = 0, string language = "es-MX") =>
            server.GenerateCheckoutCoupon(new GenerateCheckoutCouponRequest
            {
                StoreId = 1234, PosId = 1, OrderKey = "POS0001:000042", PromotionId = 1001,
                StartDays = startDays, ExpirationDays = 5, RedemptionLimit = 1, LanguageCode = language
            });

        [Fact]
        public void A_generated_coupon_is_named_from_its_promotion_then_got_validated_and_redeemed()
        {
            using (var kernel = Start())
            {
                var server = kernel.Channel<ICheckoutCouponServer>();
                var coupon = Generate(server);
                Assert.Equal("Cafe gratis", coupon.PromotionName);
                Assert.Equal(DateTime.Today, coupon.CreationDate);

                Assert.Equal(1001, server.GetCheckoutCoupon(coupon.CouponCode).PromotionId);
                Assert.Equal(0, server.ValidateCheckoutCoupon(coupon.CouponCode, 1234).RedeemedQty);
                Assert.Equal(1, server.RedeemCheckoutCoupon(coupon.CouponCode, 1234).RedeemedQty);
                Assert.NotEqual(coupon.CouponCode, Generate(server, language: "fr").CouponCode);
            }
        }

        [Fact]
        public void Cancel_removes_every_coupon_of_the_list()
        {
            using (var kernel = Start())
            {
                var server = kernel.Channel<ICheckoutCouponServer>();
                string first = Generate(server).CouponCode, second = Generate(server).CouponCode;
                server.CancelCheckoutCoupon(first + "|" + second);
                Assert.Throws<CouponNotFoundException>(() => server.GetCheckoutCoupon(first));
                Assert.Throws<CouponNotFoundException>(() => server.RedeemCheckoutCoupon(second, 1234));
            }
        }

        [Fact]
        public void A_coupon_is_refused_when_used_up_at_another_store_not_yet_valid_or_unknown()
        {
            using (var kernel = Start())
            {
                var server = kernel.Channel<ICheckoutCouponServer>();
                var coupon = Generate(server);
                Assert.Throws<InvalidCouponStoreIdException>(() => server.ValidateCheckoutCoupon(coupon.CouponCode, 99));
                server.RedeemCheckoutCoupon(coupon.CouponCode, 1234);
                Assert.Throws<CouponAlreadyRedeemedException>(() => server.RedeemCheckoutCoupon(coupon.CouponCode, 1234));

                Assert.Throws<CouponNotValidYetException>(() => server.ValidateCheckoutCoupon(Generate(server, startDays: 2).CouponCode, 1234));
                Assert.Throws<InvalidCouponSignatureException>(() => server.GetCheckoutCoupon("12345"));
                Assert.Throws<ArgumentException>(() => server.GenerateCheckoutCoupon(new GenerateCheckoutCouponRequest { StoreId = 1234, PromotionId = 1001 }));
            }
        }
    }
}
