using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : AppTest
{
    string[] Titles() { return Commands.Find("Canvas/VideoView").GetComponentsInChildren<YoutubeVideoButton>(true).Select(b => b.video.title).ToArray(); }

    [Fact]
    public void ResumeRestoresTheLastQuery()
    {
        Online();
        Start();
        Run("Canvas ShowVideoView", "wait 2.5", "Canvas/VideoView SearchYoutubeVideos walk");
        Assert.Equal(new[] { "City walk at night", "Puzzle walkthrough" }, Titles());
        Run("pause", "resume");
        Assert.Equal(new[] { "City walk at night" }, Titles());
        Run("Canvas/VideoView GetYoutubeVideos " + YoutubePageController.gamingChannel, "pause", "resume");
        Assert.Equal(new[] { "Racing lap", "Puzzle walkthrough", "Space battle" }, Titles());
        Run("resume");
        Assert.Equal("Great Wall", Titles()[0]);

        Run("Canvas/VideoView SearchYoutubeVideos walk", "pause");
        Offline();
        Run("wait 2.5", "resume");
        Assert.Empty(Titles());
        Online();
        Run("wait 2.5");
        Assert.Equal(new[] { "City walk at night" }, Titles());
    }

    [Fact]
    public void InstallPromptGoesWithAnyOtherView()
    {
        string apps = Path.Combine(device, "apps.json"), installed = File.ReadAllText(apps);
        File.WriteAllText(apps, "{\"apps\":[]}");
        Start();
        Run("Canvas ShowVideoView", "Canvas ShowSearchView");
        Assert.False(Active("Canvas/YoukuPrompt"));
        Run("Canvas ShowVideoView");
        File.WriteAllText(apps, installed);
        Run("Canvas ShowVideoView");
        Assert.False(Active("Canvas/YoukuPrompt"));
        Assert.True(Active("Canvas/VideoView"));
    }
}
