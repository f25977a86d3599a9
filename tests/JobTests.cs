/*
 * Plays each job of the example end to end through the Game base. Launch or Play start the engine
 * with the given letters, and Run feeds text commands such as wait, click, drag, key and call.
 * Find, Get, Shown and Stars read the scene back. The waits are counted cumulatively, so each
 * timing is relative to the end of the previous step. Said returns and clears the printed text, so
 * a test calls it once to drop earlier output before the step whose sounds or ad lines it checks.
 * Launching twice in one test keeps the prefs file the constructor made.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/JOBS.md.</summary>
public class JobTests : Game
{
    [Fact]
    public void Splash_loads_the_game_after_a_second_and_keeps_model_sounds_and_ads()
    {
        Launch();
        Model model = Model.instance;
        SoundsController sounds = SoundsController.instance;
        AdmobManager ads = AdmobManager.instance;
        // The splash must still be up at 0.9 seconds and gone by 1.1, so the scene switch is
        // expected between the two.
        Run("wait 0.9");
        Assert.NotNull(Find("Splash"));
        Assert.Null(Find("GameUI"));
        Run("wait 0.2");
        Assert.Null(Find("Splash"));
        Assert.NotNull(Find("GameUI"));
        // The instances taken right after launch must be the same objects after the switch, so all
        // three outlive the splash scene.
        Assert.True(model != null && model == Model.instance && sounds != null && sounds == SoundsController.instance && ads != null && ads == AdmobManager.instance);
    }

    [Fact]
    public void Main_menu_fits_the_screen_with_popups_hidden_and_Escape_quits()
    {
        Launch();
        Run("wait 1.1");
        Camera cam = Get<Camera>("Main Camera");
        float left = Find("l").transform.position.x, right = Find("r").transform.position.x;
        // The l and r markers must land on the screen edges, 0 and 1280 pixels, to two decimals.
        Assert.Equal(0, cam.WorldToScreenPoint(new Vector3(left, 0)).x, 2);
        Assert.Equal(1280, cam.WorldToScreenPoint(new Vector3(right, 0)).x, 2);
        Assert.Equal(right, Find("RightPart").transform.position.x, 3);
        // BigImage sits midway between l and RightPartWPoint, so it is centred in the space left
        // of the side panel.
        Assert.Equal((left + Find("RightPartWPoint").transform.position.x) / 2, Find("BigImage").transform.position.x, 3);
        Assert.True(Find("MainMenu").activeSelf);
        Assert.False(Find("GamePlay").activeSelf);
        Assert.False(Find("StarsPopup").activeSelf);
        Run("key escape");
        Assert.True(EngineHost.quit);
    }

    [Fact]
    public void Start_builds_the_tiles_once_in_rows_of_four_and_shows_the_last_letter()
    {
        Launch("A", "B", "C", "D", "E");
        // Set before Play, so index 3, the letter D, must be the one shown when the game screen
        // opens.
        Model.instance.LastLeter = 3;
        Run("wait 1.1", "click Play", "wait 3");
        Letter[] tiles = EngineHost.objects.Select(o => o.GetComponent<Letter>()).Where(l => l != null).ToArray();
        Assert.True(Find("GamePlay").activeSelf);
        Assert.Equal("ABCDE", string.Concat(tiles.Select(t => t.text.text)));
        // Tile 3 sits three units right of tile 0 and tile 4 one unit below it: rows of four with
        // a one-unit step.
        Assert.Equal(tiles[0].transform.position + new Vector3(3, 0), tiles[3].transform.position);
        Assert.Equal(tiles[0].transform.position + new Vector3(0, -1), tiles[4].transform.position);
        Assert.Equal("D", Shown);
        // Leaving and entering again must not build a second set, so there are still five clones.
        Run("click Back", "click Play");
        Assert.Equal(5, EngineHost.objects.Count(o => o.name == "Letter(Clone)"));
    }

    [Fact]
    public void A_tapped_tile_shows_its_letter_sounds_and_picture_and_comes_up_next_start()
    {
        // A word after = gives that letter a picture and a spoken word; B has neither.
        string[] letters = { "A=apple", "B", "C=cat" };
        Play(letters);
        Said();
        Run("click Letter(Clone)#2");
        // Right after the tap the container is already sliding left, before the letter changes at
        // 0.3 seconds.
        Assert.True(Find("LetterConteiner").transform.localPosition.x < 0);
        Run("wait 0.3");
        Assert.Equal("C", Shown);
        Assert.Equal("waves", Get<Renderer>("BgPatern").material.mainTexture.name);
        Assert.Contains("Letter plays C", Said());
        Assert.False(Find("Image#0").activeSelf);
        Assert.True(Find("Image#2").activeSelf);
        // The word is heard by 1.8 seconds after the tap, while the stars button is still hidden.
        Run("wait 1.5");
        Assert.Contains("Word plays cat", Said());
        Assert.False(Find("StarsBtn").activeSelf);
        // By 2.8 seconds the picture is in, the big letter has shrunk to 0.4 at SmallLetterPoint,
        // and both colours come from model entry 2.
        Run("wait 1");
        SpriteRenderer big = Get<SpriteRenderer>("BigLetter");
        Assert.Equal("cat", Get<SpriteRenderer>("LetterImage").sprite.name);
        Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), Find("LetterImage").transform.localScale);
        Assert.Equal(new Vector3(0.4f, 0.4f, 1), big.transform.localScale);
        Assert.Equal(Find("SmallLetterPoint").transform.localPosition, big.transform.localPosition);
        Assert.Equal(Model.instance.laters[2].laterColor, big.color);
        Assert.Equal(Model.instance.laters[2].bgColor, Get<SpriteRenderer>("BG").color);
        Assert.True(Find("StarsBtn").activeSelf);

        // The relaunch reads the same prefs, so the tapped C must come back as the first letter
        // shown.
        Launch(letters);
        Run("wait 1.1", "click Play", "wait 0.3");
        Assert.Equal("C", Shown);
    }

    [Fact]
    public void A_drag_moves_the_letter_and_left_gives_the_next_right_the_previous()
    {
        Play("A", "B", "C");
        // Press at x 500, move to 372 and release: a 128-pixel drag to the left.
        EngineHost.Mouse(new Vector3(500, 360), true, null);
        EngineHost.Frame();
        EngineHost.Mouse(new Vector3(372, 360), true, null);
        EngineHost.Frame();
        // While held, the container follows the pointer: -128 / 1280 * 5 gives -0.5 units.
        Assert.Equal(-128f / 1280 * 5, Find("LetterConteiner").transform.localPosition.x, 3);
        EngineHost.Mouse(new Vector3(372, 360), false, null);
        EngineHost.Frame();
        Run("wait 0.3");
        Assert.Equal("B", Shown);
        // From x 100 to 500 is a right drag, which goes back from B to A.
        Run("drag 100 500", "wait 0.3");
        Assert.Equal("A", Shown);
    }

    [Fact]
    public void Stars_follow_the_outline_light_up_in_order_and_finish_in_green()
    {
        Play("A=apple");
        Run("click StarsBtn");
        var stars = Stars;
        Assert.True(Find("StarsPopup").activeSelf);
        // The outline has 16 points 0.5 apart: every other one is within 0.7 of the last star.
        Assert.Equal(8, stars.Count);
        Assert.Equal(new Vector3(-1, -1), stars[0].transform.position);
        Assert.Equal(new Vector3(-1, 0), stars[1].transform.position);
        // Only the last star shows at first, so the stars are lit from the end of the list toward
        // the start.
        Assert.True(stars[7].activeSelf);
        Assert.False(stars[6].activeSelf);
        // StarBtn sits on the current star, one unit lower on z, and the hand 0.4 off it on every
        // axis.
        Assert.Equal(stars[7].transform.position + Vector3.back, Find("StarBtn").transform.position);
        Assert.Equal(Find("StarBtn").transform.position + Vector3.one * 0.4f, Find("TutorialHand").transform.position);

        // Three taps light stars 7, 6 and 5 and show star 4 as the next target; the hand is gone
        // after them.
        Run("click StarBtn", "click StarBtn", "click StarBtn");
        Assert.False(Find("TutorialHand").activeSelf);
        Assert.Equal("stop", stars[7].GetComponent<Animator>().state);
        Assert.True(stars[4].activeSelf);
        // Each tap raises the star sound by 0.01, as the sounds test shows, so three taps give
        // 1.03.
        Assert.Equal(1.03f, Get<AudioSource>("Star").pitch, 3);
        Assert.Equal(stars.Skip(5).Select(s => s.transform.position), Get<LineRenderer>("Line").positions);

        Said();
        // Five more taps make eight, every star, and the two-second wait lets the finish play out.
        Run("click StarBtn", "click StarBtn", "click StarBtn", "click StarBtn", "click StarBtn", "wait 2");
        Assert.All(stars, s => Assert.Equal("rotate", s.GetComponent<Animator>().state));
        SpriteRenderer letter = Get<SpriteRenderer>("MainSprite");
        Assert.Equal("A", letter.sprite.name);
        Assert.Equal(new Color(0.02352941f, 0.6392157f, 0, 1), letter.color);
        Assert.Equal(Vector3.one, letter.transform.localScale);
        string said = Said();
        Assert.Contains("Tada plays tada", said);
        Assert.Contains("Letter plays A", said);
    }

    [Fact]
    public void Closing_the_stars_destroys_them_and_the_next_game_starts_fresh()
    {
        Play("A=apple", "B");
        Run("click StarsBtn", "click StarBtn", "click StarBtn");
        Said();
        Run("click Close");
        Assert.False(Find("StarsPopup").activeSelf);
        // Closing destroys the star clones rather than only hiding them.
        Assert.Empty(Stars);
        Assert.Contains("try Sho ad", Said());
        Run("drag 500 100", "wait 3");
        Assert.Equal("B", Shown);
        Run("click StarsBtn");
        Assert.Equal(8, Stars.Count);
        Assert.True(Stars[7].activeSelf);
        // The pitch and the line from the half-finished game must not carry over.
        Assert.Equal(1f, Get<AudioSource>("Star").pitch);
        Assert.Empty(Get<LineRenderer>("Line").positions);
    }

    [Fact]
    public void Back_shows_the_menu_and_stops_the_letter_view()
    {
        Play("A", "B");
        Said();
        Run("click Back");
        Assert.True(Find("MainMenu").activeSelf);
        Assert.False(Find("GamePlay").activeSelf);
        // A drag on the menu must not change the letter: the ad attempt is printed, but no Show
        // Letter.
        Run("drag 500 100", "wait 0.3");
        string said = Said();
        Assert.Contains("try Sho ad", said);
        Assert.DoesNotContain("Show Letter", said);
    }

    [Fact]
    public void A_banner_comes_a_second_after_start_and_an_interstitial_is_loaded()
    {
        Launch();
        Run("wait 0.9");
        string said = Said();
        Assert.DoesNotContain("banner", said);
        Run("wait 0.2");
        // Appended, because Said clears what it returns.
        said += Said();
        Assert.Contains("AdMob: banner smartBanner at BottomCenter", said);
        Assert.Contains("AdMob: interstitial loaded", said);
        Assert.DoesNotContain("interstitial shown", said);
        Run("call AdmobManager Hide");
        Assert.Contains("AdMob: banner hidden", Said());
    }

    [Fact]
    public void Sounds_are_found_by_name_raise_their_pitch_when_asked_and_stay_single()
    {
        Launch();
        SoundsController sounds = SoundsController.instance;
        // Two plays asking for a raise lift the pitch by 0.01 each, to 1.02; the plain third play
        // leaves it there.
        sounds.Play("Star", true);
        sounds.Play("Star", true);
        sounds.Play("Star");
        AudioSource star = sounds.GetSound("Star");
        Assert.Same(Get<AudioSource>("Star"), star);
        Assert.Equal(1.02f, star.pitch, 3);
        Assert.True(star.isPlaying);
        sounds.Stop("Star");
        Assert.False(star.isPlaying);
        sounds.ResetPitch("Star");
        Assert.Equal(1f, star.pitch);
        Said();
        // An unknown name gives null and prints a not-found line instead of throwing.
        Assert.Null(sounds.GetSound("Nope"));
        Assert.Contains("Sound Nope not Found", Said());

        // Reloading scene 0 must keep the same controller and leave just one object of that name.
        EngineHost.Load(0);
        Assert.Same(sounds, SoundsController.instance);
        Assert.Single(EngineHost.objects, o => o.name == "SoundsController");
    }

    [Fact]
    public void A_button_shrinks_while_pressed_and_fires_on_release()
    {
        Launch();
        Run("wait 1.1");
        GameObject play = Find("Play");
        // While Play is held for one frame it shrinks to 0.9; the release restores 1 and fires it.
        Press(play, true);
        Assert.Equal(0.9f, play.transform.localScale.x, 3);
        Press(play, false);
        Assert.Equal(1f, play.transform.localScale.x, 3);
        Assert.True(Find("GamePlay").activeSelf);
    }

    [Fact]
    public void The_pattern_scrolls_each_physics_step_and_the_sparkles_go_after_their_delay()
    {
        Launch();
        Run("wait 1.1", "click Play", "wait 1");
        Material pattern = Get<Renderer>("BgPatern").material;
        float x = pattern.GetTextureOffset("_MainTex").x;
        Run("wait 1");
        // One second later the offset must have grown by 50 steps of 0.001, 0.05 in all, to four
        // decimals.
        Assert.Equal(x + 50 * 0.001f, pattern.GetTextureOffset("_MainTex").x, 4);
        Renderer sparkles = Get<Renderer>("Sparkles");
        Assert.Equal("Effects", sparkles.sortingLayerName);
        Assert.Equal(5, sparkles.sortingOrder);
        // Counting from Play, the sparkles still exist at 4.7 seconds and are gone by 4.9.
        Run("wait 2.7");
        Assert.NotNull(Find("Sparkles"));
        Run("wait 0.2");
        Assert.Null(Find("Sparkles"));
    }

    [Fact]
    public void The_editor_wipes_prefs_sorts_letters_and_previews_alignment()
    {
        PlayerPrefs.SetInt("plPrefLastLetter", 1);
        Program.Start(true, "C", "A", "B");
        Assert.False(PlayerPrefs.HasKey("plPrefLastLetter"));
        // The gizmo call sorts the letters given as C A B into ABC and clears the sort flag.
        Run("call Model OnDrawGizmosSelected");
        Assert.Equal("ABC", string.Concat(Model.instance.laters.Select(l => l.laterStr)));
        Assert.False(Model.instance.sortListInEditorMode);
        Run("wait 1.1", "call SideL OnDrawGizmosSelected");
        Assert.Equal(Find("Main Camera").transform.position.x + 1, Find("SideL").transform.position.x, 3);
    }

    [Fact]
    public void Reload_shows_the_current_screen_and_popup_again()
    {
        Play("A");
        Run("click StarsBtn");
        // Both are hidden by hand, so only the reload call can bring them back.
        Find("GamePlay").SetActive(false);
        Find("StarsPopup").SetActive(false);
        Run("call GameUI ReloadCurPageAndPopup");
        Assert.True(Find("GamePlay").activeSelf);
        Assert.True(Find("StarsPopup").activeSelf);
    }
}
