using System.Collections.Generic;
using System.Net;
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
    public void GeoLocationJobsReadTheirServicesAnswerAndReportAnErrorWhenTheServiceIsDown()
    {
        World.NewRun();
        GetGeoLocation down = Run(new GetGeoLocationNekudo());
        Assert.False(down.Successful);
        Assert.StartsWith("Error downloading the resource", down.GetError());

        using (var geo = new GeoLocationServer(0, new Dictionary<string, string> { { "127.0.0.1", "DE" } }))
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + geo.Port);
            GetGeoLocation petabyet = Run(new GetGeoLocationPetabyet());
            Assert.True(petabyet.Successful);
            Assert.Equal("DE", petabyet.GetResult());
        }
    }
}
