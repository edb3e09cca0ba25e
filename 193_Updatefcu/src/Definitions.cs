/*
 * Holds shared values: the success code that printer return values are compared with, and Turkish
 * message texts for printer, general operation and card payment failures.
 */
namespace Updatefcu
{
    public static class Definitions
    {
        #region Fiscal Printer Client Errors
        /// <summary>
        /// Device calls return this value on success.
        /// </summary>
        public static int Success = 0;
        public static string PrinterErrorMsg = "Yazıcı Hatası!\nLütfen aşağıdaki noktaları kontrol edin\n- Yazıcı bağlantıları\n- Elektronik Kayıt Ünitesi\n- Mali Yazıcı seri no";
        public static string OperationErrorMsg = "Tanımlanmamış bir hata ile karşılaşıldı!\nİşlem Tamamlanamadı.\nLütfen teknik servis ile iletişime geçiniz...";
        public static string CreditCardPaymentErrorMsg = "Kredi Kartı Ödeme Hatası!\nMuhtemel Hata Sebepleri:\n-EFT POS Bağlantı Hatası\n-Onay Alma Hatası";
        #endregion

    }
}
