/*
 * Builds a CustomerData with one selected offer from an OfferV2Data, copying the customer and
 * offer identifiers, the promotion data and the validity dates.
 */
using System.ComponentModel;

using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Framework;

namespace ZaldeVio.Plugin.OffersClient
{
	static class Util
	{
		public static CustomerData MapOfferV2DataToCustomerData(OfferV2Data offerV2Data)
		{
			CustomerData customerResponse = new CustomerData();

			// A null offerV2Data throws here, on the first property read.
			customerResponse.ServerId = offerV2Data.CustomerId;
			customerResponse.DisplayNameAnsi = customerResponse.DisplayName = offerV2Data.CustomerNickname;

			customerResponse.SelectedOffer = new OfferData();
			customerResponse.SelectedOffer.ServerId = offerV2Data.OfferId;
			customerResponse.SelectedOffer.PromotionId = offerV2Data.PromotionId;
			customerResponse.SelectedOffer.PromotionXml = offerV2Data.PromotionXml;
			customerResponse.SelectedOffer.LocalValidFrom = offerV2Data.ValidStart;
			customerResponse.SelectedOffer.LocalValidThru = offerV2Data.ValidEnd;
			// Both descriptions get fixed text instead of source values, and no barcode type is
			// set.
			customerResponse.SelectedOffer.LongDescription = customerResponse.SelectedOffer.ShortDescription = "Offer applied offline";
			customerResponse.SelectedOffer.OfferBarcodeType = OfferBarcodeType.None;

			return customerResponse;
		}
	}
}
