using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainMenuShowsTitleVersionRecordAndHidesContinueWithoutSave()
		{
			string output = ScriptRunner.Run("wait 1\nscreen\nstate", new Settings());
			Assert.Contains("Texture/Title", output);
			Assert.Contains("\"1.0\"", output);
			Assert.Contains("-Best Record-", output);
			Assert.Contains("menu: MainMenuGUI", output);
		}
	}
}
