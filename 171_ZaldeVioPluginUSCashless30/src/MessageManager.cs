using System.Timers;
using System.Xml.Serialization;

using ZaldeVio.Contracts.Cashless30;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Contracts.PosContracts.Multichannel.Mcl;
using ZaldeVio.Plugin.US.Cashless30.activate;
using ZaldeVio.Plugin.US.Cashless30.authorize;
using ZaldeVio.Plugin.US.Cashless30.enroll;
using ZaldeVio.Plugin.US.Cashless30.getBarcodeData;
using ZaldeVio.Plugin.US.Cashless30.getRedemptionData;
using ZaldeVio.Plugin.US.Cashless30.login;
using ZaldeVio.Plugin.US.Cashless30.logout;
using ZaldeVio.Plugin.US.Cashless30.reactivate;
using ZaldeVio.Plugin.US.Cashless30.redeem;
using ZaldeVio.Plugin.US.Cashless30.resetData;
using ZaldeVio.Plugin.US.Cashless30.rewardPoints;
using ZaldeVio.Plugin.US.Cashless30.rewardPointsSearch;
using ZaldeVio.Plugin.US.Cashless30.upload;
using ZaldeVio.Framework.ServiceProxies;

namespace ZaldeVio.Plugin.US.Cashless30
{
}
