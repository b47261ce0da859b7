/*
 * Interfaces for a callback-style firmware upgrade data engine. Each request method takes package
 * identification data plus a callbacks object. The callback interfaces report results as a
 * CloudResponseStatus paired with the payload for that kind of request.
 */
using System.Net.Http;
using Galmeria.Phoenix.BusinessLogic.DeviceUpgrade;

namespace Galmeria.Phoenix.BusinessLogic.FirmwareUpgradeDataEngineInterface
{
		public interface IFirmwareUpgradeDataEngineV1
		{
				void RequestAvailableUpdatePackage(UpdatePackageIdentificationData identificationData, IFirmwareUpgradeDataProviderCallbacks callbacks);
				/// <summary>
				/// This overload differs from the one above only by callback type: the generic
				/// callback delivers an UpdatePackage as its payload.
				/// </summary>
				void RequestAvailableUpdatePackage(UpdatePackageIdentificationData identificationData, IUpdatePackageInfoCallbacks<UpdatePackage> callbacks);
				/// <summary>
				/// Uses the same generic callback as the overload above, but with the
				/// identification data itself as the payload rather than a whole package.
				/// </summary>
				void GetAvailableUpdatePackageInfo(UpdatePackageIdentificationData identificationData, IUpdatePackageInfoCallbacks<UpdatePackageIdentificationData> callbacks);
				void RegisterUpdateStarted(UpdatePackageIdentificationData identificationData, IFirmwareUpgradeDataProviderCallbacks callbacks);
				void RegisterUpdateEnded(UpdatePackageIdentificationData identificationData, IFirmwareUpgradeDataProviderCallbacks callbacks);
				void RegisterUpdateFailed(UpdatePackageIdentificationData identificationData, IFirmwareUpgradeDataProviderCallbacks callbacks);
				void GetUpdateInformationRequest(UpdatePackageIdentificationData identificationData, IFirmwareUpgradeDataProviderCallbacks callbacks);
		}

		public interface IFirmwareUpgradeDataProviderCallbacks
		{
				void UpdatePackageRequestStatusChanged(CloudResponseStatus status, UpdatePackage package);
				/// <summary>
				/// The three register callbacks each receive the status together with an update UID
				/// string.
				/// </summary>
				void RegisterUpdateStartedRequestStatusChanged(CloudResponseStatus status, string updateUid);
				void RegisterUpdateEndedRequestStatusChanged(CloudResponseStatus status, string updateUid);
				void RegisterUpdateFailedRequestStatusChanged(CloudResponseStatus status, string updateUid);
				void GetUpdateInformationRequestStatusChanged(CloudResponseStatus status, UpdatePackageIdentificationData identificationData);
		}

		public interface IHttpClientFactory
		{
			/// <summary>
			/// Because the handlers are a params array, a caller may pass none and still get a
			/// client.
			/// </summary>
			HttpClient Create(params DelegatingHandler[] handlers);
		}

		public interface IUpdatePackageInfoCallbacks<T>
		{
				void GetAvailableUpdatePackageInfoRequestStatusChanged(CloudResponseStatus status, T responsePayload);
		}
}
