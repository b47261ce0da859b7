/*
 * Runs the engine against the stub cloud, started in-process on a free local port and serving the
 * packages folder beside the stubs. xUnit makes a new instance for each test, so each test gets
 * its own cloud, engine and the TaskCompletionSource that the callback completes.
 */
using Galmeria.Phoenix.BusinessLogic.DeviceUpgrade;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Galmeria.Phoenix.BusinessLogic.FirmwareUpgradeDataEngineInterface
{
	public class FirmwareUpgradeDataEngineTests : IAsyncLifetime, IUpdatePackageInfoCallbacks<UpdatePackageIdentificationData>
	{
		private readonly WebApplication cloud = FirmwareCloud.Build(new[] { "--urls", "http://127.0.0.1:0", "--packages", "../../../../stubs/packages" });
		private readonly TaskCompletionSource<(CloudResponseStatus, string)> reported = new();
		private FirmwareUpgradeDataEngine engine;

		public async Task InitializeAsync()
		{
			await cloud.StartAsync();
			// Urls holds the bound address only after StartAsync, because port 0 lets the system
			// choose it.
			engine = new FirmwareUpgradeDataEngine(new DefaultHttpClientFactory(), new Uri(cloud.Urls.Single()));
		}

		public Task DisposeAsync() => cloud.StopAsync();

		/// <summary>
		/// Completes the task awaited in GetAvailableUpdatePackageInfo; a second report within one
		/// test would make SetResult throw.
		/// </summary>
		void IUpdatePackageInfoCallbacks<UpdatePackageIdentificationData>.GetAvailableUpdatePackageInfoRequestStatusChanged(CloudResponseStatus status, UpdatePackageIdentificationData responsePayload) => reported.SetResult((status, responsePayload?.FirmwareVersion));

		private static UpdatePackageIdentificationData Arm(string version) => new UpdatePackageIdentificationData { DeviceType = "RobotArm", FirmwareVersion = version };

		[Fact]
		public async Task IsAlive()
		{
			Assert.True(await engine.IsAlive());
			await cloud.StopAsync();
			// With the cloud stopped the POST fails or times out, so IsAlive returns false.
			Assert.False(await engine.IsAlive());
		}

		[Fact]
		public async Task RequestAvailableUpdatePackage()
		{
			// Versions compare numerically, so 1.10.0 is newer than 1.9.0 even though it sorts
			// lower as text.
			Assert.Equal(File.ReadAllBytes("../../../../stubs/packages/RobotArm/1.10.0.zip"), (await engine.RequestAvailableUpdatePackage(Arm("1.9.0"))).Result.ZipData);
			Assert.Equal(CloudResponseStatus.NotFound, (await engine.RequestAvailableUpdatePackage(Arm("1.10.0"))).ResponseStatus);
		}

		[Fact]
		public async Task GetAvailableUpdatePackageInfo()
		{
			engine.GetAvailableUpdatePackageInfo(Arm("1.0"), this);
			Assert.Equal((CloudResponseStatus.Success, "1.10.0"), await reported.Task.WaitAsync(TimeSpan.FromSeconds(9)));
		}

		[Fact]
		public async Task RegisterUpdate()
		{
			var update = Arm("1.9.0");
			var uid = (await engine.RegisterUpdateStarted(update)).Result;
			Assert.NotNull(uid);
			Assert.Equal(uid, (await engine.RegisterUpdateEnded(update)).Result);
			// Ended removed the uid that Started stored, so Failed for the same device and version
			// finds nothing.
			Assert.Equal(CloudResponseStatus.NotFound, (await engine.RegisterUpdateFailed(update)).ResponseStatus);
		}
	}
}
