using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine loop as the game's own scripts use it: Start before the first Update, Update with the
// frame time, copies of prefabs and their end-of-frame removal, coroutines that wait, messages.
public class EngineLoopTests
{
    public EngineLoopTests()
    {
        UnityHost.Quiet = true;
        UnityHost.Reset();
    }

    static UILabel LabelOf(GameObject shown)
    {
        return shown.transform.FindChild("Label").GetComponent<UILabel>();
    }

    [Fact]
    public void PopNumEffect_ShowsQueuedTextsOnePerIntervalAndRemovesTheOldest()
    {
        GameObject father = new GameObject("father");
        lgPopNumEffect effect = new GameObject("popNum").AddComponent<lgPopNumEffect>();
        effect.Position = new GameObject("position");
        effect.Label_father = father;
        effect.Label_Prefeb = Resources.Load("UI/PopNumLabel", typeof(GameObject)) as GameObject;
        effect.ShowNextTime = 1f;
        effect.ExitTime = 1.5f;

        effect.InitPopNums(new List<string> { "12", "34" }, 5f, 6f);
        Assert.Equal(new Vector3(5f, 6f, 0f), effect.Position.transform.localPosition);

        UnityHost.RunFrames(20);                     // 0.67 s
        Assert.Same(effect, lgPopNumEffect.Ins);     // set by Start
        Assert.Equal(0, father.transform.childCount);

        UnityHost.RunFrames(15);                     // 1.17 s: the first text is shown
        Assert.Equal(1, father.transform.childCount);
        Assert.Equal("12", LabelOf(father.transform.GetChild(0).gameObject).text);

        UnityHost.RunFrames(15);                     // 1.67 s: it has been removed at a frame's end
        Assert.Equal(0, father.transform.childCount);

        UnityHost.RunFrames(16);                     // 2.2 s: the second text is shown
        Assert.Equal(1, father.transform.childCount);
        Assert.Equal("34", LabelOf(father.transform.GetChild(0).gameObject).text);
    }

    [Fact]
    public void SummonHeroFX_DelayedPlayStartsAfterItsWait()
    {
        SummonHeroFX fx = new GameObject("fx").AddComponent<SummonHeroFX>();
        fx.ParticleObj = new GameObject("particles").AddComponent<ParticleSystem>();
        fx.FXDelay = 0.5f;
        int begun = 0;
        fx.SetOnFXPlayingBegin(() => begun++, 0f);

        fx.PlayFX();
        UnityHost.RunFrames(12);                     // 0.4 s: still waiting
        Assert.Equal(0, begun);
        Assert.False(fx.ParticleObj.isPlaying);

        UnityHost.RunFrames(6);                      // 0.6 s: the coroutine has resumed
        Assert.Equal(1, begun);
        Assert.True(fx.ParticleObj.isPlaying);
    }

    [Fact]
    public void ClickFlash_StartMakesTheEffectAndPressMessageShowsAndPlaysIt()
    {
        GameObject parent = new GameObject("parent");
        GameObject button = new GameObject("button");
        ClickFlash flash = button.AddComponent<ClickFlash>();
        flash.prefabs = Resources.Load("Par/UIFX/ClickFlash", typeof(GameObject)) as GameObject;
        flash.parent = parent;

        UnityHost.Tick();                            // Start: a hidden copy under parent
        Assert.Equal(1, parent.transform.childCount);
        GameObject effect = parent.transform.GetChild(0).gameObject;
        Assert.False(effect.activeSelf);

        button.SendMessage("OnPress", true);
        Assert.True(effect.activeSelf);
        UnityHost.Tick();                            // Update plays it while pressed
        Assert.True(effect.particleSystem.isPlaying);
    }
}
