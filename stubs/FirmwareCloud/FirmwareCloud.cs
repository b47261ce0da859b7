// Stands in for the firmware upgrade cloud: serves the update packages of a folder.
using System.Collections.Concurrent;
using Galmeria.Phoenix.BusinessLogic.FirmwareUpgradeDataEngineInterface;

namespace Galmeria.Phoenix.BusinessLogic.DeviceUpgrade
{
	public static class FirmwareCloud
	{
		public static void Main(string[] args) => Build(args).Run();

		public static WebApplication Build(string[] args)
		{
			var app = WebApplication.Create(args);
			var packages = app.Configuration["packages"];
			var started = new ConcurrentDictionary<(string, string), string>();
			app.MapPost("/IsAlive", () => Answer(new IsAliveResult { Version = "1.0", Timestamp = DateTime.UtcNow.ToString("o"), RegionName = Environment.MachineName }));
			app.MapPost("/RequestAvailableUpdatePackage", (UpdatePackageIdentificationData request) =>
			{
				var folder = $"{packages}/{request.DeviceType}";
				var newest = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.zip").Select(file => Version.Parse(Path.GetFileNameWithoutExtension(file))).Where(version => version > Version.Parse(request.FirmwareVersion)).Max() : null;
				return Answer(newest == null ? null : new UpdatePackage { UpdatePackageIdentificationData = new UpdatePackageIdentificationData { DeviceType = request.DeviceType, FirmwareVersion = newest.ToString() }, ZipData = File.ReadAllBytes($"{folder}/{newest}.zip"), ReleaseNotes = File.ReadAllText($"{folder}/{newest}.txt") });
			});
			app.MapPost("/RegisterUpdate{outcome}", (string outcome, UpdatePackageIdentificationData request) =>
			{
				var key = (request.DeviceType, request.FirmwareVersion);
				return Answer(outcome == "Started" ? started[key] = Guid.NewGuid().ToString() : started.TryRemove(key, out var uid) ? uid : null);
			});
			return app;
		}

		private static RequestResult<T> Answer<T>(T result) => new RequestResult<T> { Result = result, ResponseStatus = result == null ? CloudResponseStatus.NotFound : CloudResponseStatus.Success };
	}
}
