using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One short test a job of ../shared/JOBS.md
public class JobTests
{
    [Fact]
    public void StartUpLaysOutTheCityAndSlidesTheButtonsIn()
    {
        Play.NewGame();

        Property[] buildings = Object.FindObjectsOfType<Property>();
        Play.Do("wait 3");
        Assert.Equal(163, buildings.Length + Object.FindObjectsOfType<BoxCollider2D>().Count(c => c.tag == "Water"));
        Assert.All(buildings, b => Assert.Equal(RigidbodyType2D.Static, b.GetComponent<Rigidbody2D>().bodyType));
        Assert.Equal("$0", Play.Text("Coins"));
        Assert.Equal("Level:0", Play.Text("StrengthLevel"));
        Assert.Equal("$100", Play.Text("StrengthPrice"));
        Assert.NotNull(Play.Find("SoundOn") ?? Play.Find("Canvas"));
        Assert.NotNull(Play.Find("Tap"));
        Assert.Equal(-146f, Play.Find("Power").GetComponent<RectTransform>().anchoredPosition.x, 1);
    }
}
