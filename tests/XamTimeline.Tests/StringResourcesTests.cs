/*
 * Checks that registered resources replace the library strings they hold, and that unregistering
 * restores them.
 */
using Xunit;

namespace XamTimeline.Tests
{
	public class StringResourcesTests
	{
		private const string CustomStrings = "XamTimeline.Tests.CustomStrings";

		[Fact]
		public void RegisteredResourcesReplaceTheLibraryStringsTheyHoldUntilUnregistered()
		{
			Assert.Equal("Series ", SR.GetString("Series"));

			SR.AddResource(CustomStrings, typeof(StringResourcesTests).Assembly);
			try
			{
				Assert.Equal("Reihe ", SR.GetString("Series"));
				Assert.Equal("Warning: ", SR.GetString("WarningString"));
			}
			finally
			{
				// Removing in finally keeps the registration from reaching other tests when an
				// assertion fails.
				SR.RemoveResource(CustomStrings);
			}

			Assert.Equal("Series ", SR.GetString("Series"));
		}
	}
}
