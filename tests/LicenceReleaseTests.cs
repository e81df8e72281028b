/*
 * Drives ReleaseLicense and FreeLicenseThread through the process-wide licence flags, then resets
 * the flags to 0 at the end.
 */
using Xunit;

public class LicenceReleaseTests
{
	[Fact]
	public void ReleaseIsRefusedOrStopsTheThread()
	{
		Module.LicenseThreadrunning = 0;
		Module.TerminateLicenseThread = 0;
		// With no thread running, the release is refused and the terminate flag stays 0.
		Assert.NotEqual(0, Module.ReleaseLicense());
		Assert.Equal(0, Module.TerminateLicenseThread);

		Module.LicenseThreadrunning = 1;
		Assert.Equal(0, Module.ReleaseLicense());
		Assert.Equal(1, Module.TerminateLicenseThread);

		Module.TerminateLicenseThread = 0;
		Module.FreeLicenseThread();
		Assert.Equal(1, Module.TerminateLicenseThread);
		Module.LicenseThreadrunning = 0;
		Module.TerminateLicenseThread = 0;
	}
}
