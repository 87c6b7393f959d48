using Xunit;

public class StartupTests
{
	[Fact]
	public void Smoke()
	{
		using var app = new App();
		app.Do("wait 1", "see cartarget cartarget", "wait 2");
		Assert.Contains("cartarget", app.Log);
		System.IO.File.WriteAllText("/tmp/smoke.log", app.Log + "\n-----\n" + Commands.Dump());
	}
}
