using Xunit;

public class SmokeTests
{
    [Fact]
    public void StartShowsTheMainUI()
    {
        Stage.Start();
        Assert.Contains("00:00", Stage.Shown("TotalTime"));
    }
}
