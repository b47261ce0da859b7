/*
 * Task-based counterpart to the callback interface. Each request's status and payload come back
 * together in one awaited RequestResult instead of through callback methods.
 */
using System.Threading.Tasks;
using Galmeria.Phoenix.BusinessLogic.DeviceUpgrade;

namespace Galmeria.Phoenix.BusinessLogic.FirmwareUpgradeDataEngineInterface
{
	public interface IFirmwareUpgradeDataEngineV2
	{
	    Task<bool> IsAlive();
	    Task<RequestResult<string>> RegisterUpdateStarted(UpdatePackageIdentificationData request);
	    Task<RequestResult<string>> RegisterUpdateEnded(UpdatePackageIdentificationData request);
	    Task<RequestResult<string>> RegisterUpdateFailed(UpdatePackageIdentificationData request);
	    Task<RequestResult<UpdatePackage>> RequestAvailableUpdatePackage(UpdatePackageIdentificationData availablePackageData);
	}
}
