/*
 * Wraps the firmware cloud's HTTP API. Every request is a JSON POST whose relative path is the
 * name of the calling Task-returning method, and each JSON reply is read back as a RequestResult.
 * The callback overloads start that same Task method and pass it to Report, so they return before
 * the request finishes. Transport failures come back as status values rather than exceptions.
 */
using System.Runtime.CompilerServices;
using Galmeria.Phoenix.BusinessLogic.DeviceUpgrade;

namespace Galmeria.Phoenix.BusinessLogic.FirmwareUpgradeDataEngineInterface
{
	public class DefaultHttpClientFactory : IHttpClientFactory
	{
		public HttpClient Create(params DelegatingHandler[] handlers) => HttpClientFactory.Create(handlers);
	}

	public class FirmwareUpgradeDataEngine : IFirmwareUpgradeDataEngineV1, IFirmwareUpgradeDataEngineV2
	{
		private readonly HttpClient httpClient;

		public FirmwareUpgradeDataEngine(IHttpClientFactory httpClientFactory, Uri cloudUri)
		{
			httpClient = httpClientFactory.Create();
			httpClient.BaseAddress = cloudUri;
		}

		/// <summary>
		/// Posts a null body, and a timeout or HTTP failure gives a non-Success status, so this
		/// returns false instead of throwing.
		/// </summary>
		public async Task<bool> IsAlive() => (await Post<IsAliveResult>(null)).ResponseStatus == CloudResponseStatus.Success;
		public Task<RequestResult<string>> RegisterUpdateStarted(UpdatePackageIdentificationData request) => Post<string>(request);
		public Task<RequestResult<string>> RegisterUpdateEnded(UpdatePackageIdentificationData request) => Post<string>(request);
		public Task<RequestResult<string>> RegisterUpdateFailed(UpdatePackageIdentificationData request) => Post<string>(request);
		public Task<RequestResult<UpdatePackage>> RequestAvailableUpdatePackage(UpdatePackageIdentificationData availablePackageData) => Post<UpdatePackage>(availablePackageData);
		/// <summary>
		/// The callback overloads call RequestAvailableUpdatePackage or a Register method, so the
		/// endpoint comes from that method's name, not from the overload's own name such as
		/// GetUpdateInformationRequest.
		/// </summary>
		public void RequestAvailableUpdatePackage(UpdatePackageIdentificationData identificationData, IFirmwareUpgradeDataProviderCallbacks callbacks) => Report(RequestAvailableUpdatePackage(identificationData), callbacks.UpdatePackageRequestStatusChanged);
		public void RequestAvailableUpdatePackage(UpdatePackageIdentificationData identificationData, IUpdatePackageInfoCallbacks<UpdatePackage> callbacks) => Report(RequestAvailableUpdatePackage(identificationData), callbacks.GetAvailableUpdatePackageInfoRequestStatusChanged);
		/// <summary>
		/// Only the package's identification data is reported; on NotFound the package is null, so
		/// the payload is null too.
		/// </summary>
		public void GetAvailableUpdatePackageInfo(UpdatePackageIdentificationData identificationData, IUpdatePackageInfoCallbacks<UpdatePackageIdentificationData> callbacks) => Report(RequestAvailableUpdatePackage(identificationData), (status, package) => callbacks.GetAvailableUpdatePackageInfoRequestStatusChanged(status, package?.UpdatePackageIdentificationData));
		public void RegisterUpdateStarted(UpdatePackageIdentificationData identificationData, IFirmwareUpgradeDataProviderCallbacks callbacks) => Report(RegisterUpdateStarted(identificationData), callbacks.RegisterUpdateStartedRequestStatusChanged);
		public void RegisterUpdateEnded(UpdatePackageIdentificationData identificationData, IFirmwareUpgradeDataProviderCallbacks callbacks) => Report(RegisterUpdateEnded(identificationData), callbacks.RegisterUpdateEndedRequestStatusChanged);
		public void RegisterUpdateFailed(UpdatePackageIdentificationData identificationData, IFirmwareUpgradeDataProviderCallbacks callbacks) => Report(RegisterUpdateFailed(identificationData), callbacks.RegisterUpdateFailedRequestStatusChanged);
		public void GetUpdateInformationRequest(UpdatePackageIdentificationData identificationData, IFirmwareUpgradeDataProviderCallbacks callbacks) => Report(RequestAvailableUpdatePackage(identificationData), (status, package) => callbacks.GetUpdateInformationRequestStatusChanged(status, package?.UpdatePackageIdentificationData));

		/// <summary>
		/// The caller cannot await this; the callback runs once the request finishes, with its
		/// status and result.
		/// </summary>
		private static async void Report<T>(Task<RequestResult<T>> request, Action<CloudResponseStatus, T> callback)
		{
			var result = await request;
			callback(result.ResponseStatus, result.Result);
		}

		/// <summary>
		/// CallerMemberName sets method to the caller's name, so RegisterUpdateEnded posts to
		/// BaseAddress plus "RegisterUpdateEnded", and renaming a public method changes its
		/// endpoint.
		/// </summary>
		private async Task<RequestResult<T>> Post<T>(UpdatePackageIdentificationData request, [CallerMemberName] string method = null)
		{
			try
			{
				// A body that deserializes to null gives BadResponse, so callers never get a null
				// RequestResult.
				return await (await httpClient.PostAsJsonAsync(method, request)).Content.ReadAsAsync<RequestResult<T>>() ?? new RequestResult<T> { ResponseStatus = CloudResponseStatus.BadResponse };
			}
			catch (Exception exception) when (exception is TaskCanceledException or HttpRequestException)
			{
				// Only cancellation, which is what an HttpClient timeout raises, and
				// HttpRequestException become Timeout and Failure; any other exception propagates.
				return new RequestResult<T> { ResponseStatus = exception is TaskCanceledException ? CloudResponseStatus.Timeout : CloudResponseStatus.Failure };
			}
		}
	}
}
