[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
using UnityEngine;
using Xunit;

public class flow_tests
{
    [Fact]
    public void boot_defaults()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        scenes.register();
        Host.LoadScene("empty_scene");
        Assert.Equal(10, PlayerPrefs.GetInt("total_coins"));
    }
}
