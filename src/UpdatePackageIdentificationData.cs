/*
 * Identifies a firmware package by device type and version, serialized as a data contract.
 */
using System.Runtime.Serialization;

namespace Galmeria.Phoenix.BusinessLogic.DeviceUpgrade
{
	[DataContract]
	public class UpdatePackageIdentificationData
	{
		[DataMember]
		public string DeviceType { get; set; }

		[DataMember]
		public string FirmwareVersion { get; set; }
	}
}
