/*
 * Expiration-notification choices whose values equal the months named, with Two_Weeks as 0.
 */
namespace OffersServer.ServiceModel.Data
{
    public enum OfferExpirationNotificationPreference
    {
      Six_Months = 6, 
      Four_Months = 4, 
      Two_Months = 2, 
      One_Month = 1, 
      Two_Weeks = 0, 
    }

 }
