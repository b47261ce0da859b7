/*
 * Serializable data types shared by both engine interfaces.
 */
using System.Runtime.Serialization;

namespace Galmeria.Phoenix.BusinessLogic.FirmwareUpgradeDataEngineInterface
{
	/// <summary>
	/// Pairs a request's payload with its cloud status, so a single return value carries both.
	/// </summary>
	[DataContract]
	public class RequestResult<T>
	{
		[DataMember]
		public T Result { get; set; }

		[DataMember]
		public CloudResponseStatus ResponseStatus { get; set; }
	}

	[DataContract]
	public class UpdatePackage
	{
		[DataMember]
		public Galmeria.Phoenix.BusinessLogic.DeviceUpgrade.UpdatePackageIdentificationData UpdatePackageIdentificationData { get; set; }

		/// <summary>
		/// The package contents are held as raw zip bytes.
		/// </summary>
		[DataMember]
		public byte[] ZipData { get; set; }

		[DataMember]
		public string ReleaseNotes { get; set; }
	}

	public class IsAliveResult
	{
	    public string Version { get; set; }
	    public string Timestamp { get; set; }
	    public string RegionName { get; set; }
	}

	[DataContract]
	public enum CloudResponseStatus
	{
		[EnumMember]
		Latency,
		[EnumMember]
		Success,
		[EnumMember]
		BadRequest,
		[EnumMember]
		Failure,
		[EnumMember]
		Timeout,
		[EnumMember]
		NotFound,
		[EnumMember]
		UnderMaintenance,
		[EnumMember]
		BadResponse
	}
}
