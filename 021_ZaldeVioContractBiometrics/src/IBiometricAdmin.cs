using System;

using ZaldeVio.Framework.ServiceContracts;

using ServiceModel = System.ServiceModel;
using Web = System.ServiceModel.Web;

namespace ZaldeVio.Contract.Biometrics
{
	/// <summary>
	/// Service contract for biometrics administration.
	/// </summary>
	[ServiceModel.ServiceContract]
	public interface IBiometricAdmin
	{
		/// <summary>
		/// Attempt to authenticate a user by fingerprint matching template.
		/// </summary>
		/// <param name="fmd">User FMD.</param>
		/// <returns>User ID if matched or empty if not.</returns>
		[ServiceModel.OperationContract]
		[Web.WebInvoke(BodyStyle = Web.WebMessageBodyStyle.Bare)]
		String AuthenticateUser(String fmd);

		/// <summary>
		/// Indicates if the biometrics device is connected/available.
		/// </summary>
		/// <returns>Connection/availability state.</returns>
		[ServiceModel.OperationContract]
		[Web.WebInvoke(BodyStyle = Web.WebMessageBodyStyle.Bare)]
		Int32 BiometricsDeviceConnected();
	}

	/// <summary>
	/// Base class for biometric administration services.
	/// </summary>
	public abstract class BiometricAdminBase : ServiceBase, IBiometricAdmin
	{
		/// <summary>
		/// Protected because only concrete service implementations derive from and construct this
		/// class. It adds no setup of its own, so construction is whatever ServiceBase does; both
		/// contract operations stay abstract for the derived class to supply.
		/// </summary>
		protected BiometricAdminBase()
		{
		}

		#region Abstract

		/// <see cref="IBiometricAdmin.AuthenticateUser(String)"/>
		public abstract String AuthenticateUser(String fmd);

		/// <see cref="IBiometricAdmin.BiometricsDeviceConnected"/>
		public abstract Int32 BiometricsDeviceConnected();

		#endregion
	}
}
