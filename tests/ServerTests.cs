using Xunit;

public class ServerTests
{
    static GetGeoLocation Run(GetGeoLocation job)
    {
        job.Start();
        var wait = job.WaitFor();
        while (wait.MoveNext()) System.Threading.Thread.Sleep(10);
        return job;
    }

    [Fact]
    public void AGeoLocationJobReportsAnErrorWhenTheServiceIsDown()
    {
        World.NewRun();
        // No service answers here, so the job ends with a download error.
        GetGeoLocation down = Run(new GetGeoLocationNekudo());
        Assert.False(down.Successful);
        Assert.StartsWith("Error downloading the resource", down.GetError());
    }
}
