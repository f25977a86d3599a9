/*
 * Checks the rules behind the jobs, grouped by part: swipe wrap-around and taps in the letter
 * view, Escape on the game screen, ad timing and the no_ads pref, one-click buttons, sorting
 * layers and the prefs reset outside the editor. Most tests start from Play and drive the scene by
 * commands, timing each step from the end of the last one. The ad tests read the AdMob lines
 * printed to the console, so Said is called to split the output between steps.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and branches the jobs rest on, grouped by part.</summary>
public class RuleTests : Game
{
    // Letter view
    [Fact]
    public void Swipes_wrap_at_both_ends_a_tap_replays_only_a_finished_letter_and_the_panel_side_starts_none()
    {
        Play("A", "B", "C");
        // From A a right drag wraps back to the last letter, C, and a left drag from C wraps to A.
        Run("drag 100 500", "wait 0.3");
        Assert.Equal("C", Shown);
        Run("drag 500 100", "wait 0.3");
        Assert.Equal("A", Shown);
        Said();
        // A 50-pixel move counts as a tap; 0.3 seconds after the swipe the letter is still
        // playing, so nothing replays.
        Run("drag 500 550", "wait 0.3");
        Assert.DoesNotContain("Show Letter", Said());
        // A second later the letter has finished, and the same tap replays letter 0.
        Run("wait 1", "drag 500 550", "wait 0.3");
        Assert.Contains("Show Letter 0", Said());
        // A drag starting at x 1100, on the side panel, changes nothing.
        Run("wait 3", "drag 1100 500", "wait 0.3");
        Assert.DoesNotContain("Show Letter", Said());
    }

    [Fact]
    public void A_letter_without_a_picture_keeps_its_size_and_its_tile_stays_closed()
    {
        Play("A=apple", "B");
        // Tile 1 is B, which has no picture: it keeps scale 1 and its ImageBG stays off.
        Run("click Letter(Clone)#1", "wait 3");
        Assert.Equal("B", Shown);
        Assert.False(Find("LetterImage").activeSelf);
        Assert.Equal(Vector3.one, Find("BigLetter").transform.localScale);
        Assert.False(Find("ImageBG#1").activeSelf);
        Assert.True(Find("StarsBtn").activeSelf);
    }

    // Menus
    [Fact]
    public void Escape_does_not_quit_from_the_game_screen()
    {
        Play("A");
        Run("key escape");
        Assert.False(EngineHost.quit);
    }

    // Ads
    [Fact]
    public void Timed_interstitials_keep_their_gap_and_an_immediate_one_leaves_the_timer()
    {
        // Play with no letters ends about 4.1 seconds after launch, so this Back is too early; the
        // one at about 10.1 seconds shows an ad.
        Play();
        Run("click Back");
        Assert.DoesNotContain("shown", Said());
        Run("wait 6", "click Play", "click Back");
        Assert.Contains("AdMob: interstitial shown", Said());
        // Three seconds after that ad is inside the gap, yet the forced one right after still
        // shows.
        Run("wait 3", "click Play", "click Back");
        Assert.DoesNotContain("shown", Said());
        Run("call AdmobManager ShowInterstital true");
        Assert.Contains("AdMob: interstitial shown", Said());
        // 58 seconds after the forced ad a timed one shows, so the forced one did not restart the
        // gap.
        Run("wait 58", "click Play", "click Back");
        Assert.Contains("AdMob: interstitial shown", Said());
        // None is ready now: one is requested first and shown when it arrives.
        Run("call AdmobManager ShowInterstital true", "wait 0.2");
        string said = Said();
        Assert.Contains("AdMob: interstitial requested", said);
        Assert.Contains("AdMob: interstitial shown", said);
    }

    [Fact]
    public void From_the_second_launch_an_interstitial_shows_as_soon_as_it_loads()
    {
        // A first launch shows nothing within half a second; a second launch on the same prefs
        // shows one at once.
        Launch();
        Run("wait 0.5");
        Assert.DoesNotContain("shown", Said());
        Launch();
        Run("wait 0.5");
        Assert.Contains("AdMob: interstitial shown", Said());
    }

    [Fact]
    public void The_no_ads_pref_stops_banner_and_interstitials_whenever_it_is_set()
    {
        PlayerPrefs.SetString("no_ads", "true");
        Launch();
        // With the pref set before launch, nothing from AdMob is printed, not even for a forced
        // interstitial.
        Run("wait 12", "click Play", "click Back", "call AdmobManager ShowInterstital true");
        Assert.DoesNotContain("AdMob", Said());

        PlayerPrefs.DeleteAll();
        Launch();
        // Set after launch, before the banner is due, it still stops the banner and the timed ads.
        PlayerPrefs.SetString("no_ads", "true");
        Run("wait 12", "click Play", "click Back");
        string said = Said();
        Assert.DoesNotContain("banner", said);
        Assert.DoesNotContain("shown", said);
    }

    // Buttons
    [Fact]
    public void A_one_click_button_locks_until_unlocked_and_a_locked_one_neither_shrinks_nor_fires()
    {
        Play("A");
        ButtonScript back = Get<ButtonScript>("Back");
        // Once a one-click button fires it stays locked: pressing it neither shrinks it nor leaves
        // the game screen.
        back.OneKlickBtn = true;
        Run("click Back", "click Play");
        Assert.True(back.isLocked);
        Press(back.gameObject, true);
        Assert.Equal(1f, back.transform.localScale.x);
        Press(back.gameObject, false);
        Assert.True(Find("GamePlay").activeSelf);
        // Unlocking lets the next click fire again.
        Run("call Back BtnUnLocked", "click Back");
        Assert.True(Find("MainMenu").activeSelf);
    }

    // Effects
    [Fact]
    public void Sorting_layers_reach_mesh_line_and_trail_renderers()
    {
        Play("A");
        Run("click StarsBtn");
        GameObject trail = new GameObject("Trail");
        trail.AddComponent<TrailRenderer>();
        SetSortingLayer sorting = trail.AddComponent<SetSortingLayer>();
        sorting.type = SetSortingLayer.SortingLayerType.Trail;
        sorting.sortingLayerName = "Effects";
        sorting.sortingOrder = 3;
        // One frame applies the sorting of a component added after the scene started.
        EngineHost.Frame();
        Assert.Equal("Background:1", $"{Get<Renderer>("BgPatern").sortingLayerName}:{Get<Renderer>("BgPatern").sortingOrder}");
        Assert.Equal("Effects:2", $"{Get<LineRenderer>("Line").sortingLayerName}:{Get<LineRenderer>("Line").sortingOrder}");
        Assert.Equal("Effects:3", $"{trail.GetComponent<TrailRenderer>().sortingLayerName}:{trail.GetComponent<TrailRenderer>().sortingOrder}");
    }

    // Editor helpers
    [Fact]
    public void Outside_the_editor_resetPlayerPrefs_keeps_the_prefs()
    {
        PlayerPrefs.SetInt("plPrefLastLetter", 1);
        // The reset here passes false and Scenes gets the editor flag true, yet the stored pref
        // survives the load.
        EngineHost.Reset(false);
        Program.Scenes(true, new[] { "A", "B" });
        EngineHost.Load(0);
        Assert.True(Model.instance.resetPlayerPrefs);
        Assert.Equal(1, Model.instance.LastLeter);
    }
}
