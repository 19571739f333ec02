/*
 * Each test calls Start, moves the game on with Wait or Engine.Step, and then checks what the
 * scene shows. The checks cover the time scale and camera after a kill, the pooled effects and
 * sounds kept as children of God, the music source, the scrolling background, and the SDK
 * callbacks and printed logs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary> Hit-stop, shake, pooled effects and sounds, music, the background, the SDK calls. </summary>
public class EffectsTests : GameTest
{
    /// <summary>
    /// Counts only the direct children of the parent object that have exactly this name. A pooled
    /// effect or sound that is reused rather than copied keeps the count at 1.
    /// </summary>
    static int Children(string parent, string name)
    {
        Transform t = Find(parent).transform;
        return Enumerable.Range(0, t.childCount).Count(i => t.GetChild(i).name == name);
    }

    [Fact]
    public void A_kill_stops_time_briefly_shakes_the_camera_and_pools_its_effect_and_sound()
    {
        Start();
        QuietLevel();
        Transform cam = Camera.main.transform;
        MakeEnemy(EnemyType.Enemy01, new Vector3(0, 5, 0), 1, 10).Hurt(10);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(God.Instance.shakeing);
        // Taken mid-shake, so the camera must be away from the rest position of (0, 0, -10) that
        // it has to come back to once the shake ends.
        Wait(0.05f);
        Assert.NotEqual(new Vector3(0, 0, -10), cam.position);
        Wait(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Wait(1);
        Assert.False(God.Instance.shakeing);
        Assert.Equal(new Vector3(0, 0, -10), cam.position);
        // The kill leaves one bombLv1 effect and one bome3 sound parked under God, ready for
        // reuse.
        Assert.Equal(1, Children("God", "bombLv1"));
        Assert.Equal(1, Children("God", "bome3"));

        // Once back in their pools, the effect and the sound are used again.
        MakeEnemy(EnemyType.Enemy01, new Vector3(2, 5, 0), 1, 10).Hurt(10);
        Assert.Equal(1, Children("God", "bombLv1"));
        Assert.Equal(1, Children("God", "bome3"));

        // With shaking off the camera stays; with sound off nothing plays.
        Data.SWITCH_SHOT_SHAKE = 1;
        AudioManager.Instance.AudioSwitch = 1;
        // This lets the shake from the previous kill end, so a false shakeing flag below comes
        // from the switch and not from timing.
        Wait(1);
        MakeEnemy(EnemyType.Enemy01, new Vector3(-2, 5, 0), 2, 10).Hurt(10);
        Assert.False(God.Instance.shakeing);
        Assert.Equal(0, Children("God", "Sound_death"));
        // Playing the sound directly also adds no object, so the switch blocks both the kill path
        // and the direct call.
        AudioManager.Instance.Play("Sound_death");
        Assert.Equal(0, Children("God", "Sound_death"));
    }

    [Fact]
    public void A_pooled_sound_outlives_its_emitter_and_plays_at_the_volume_asked()
    {
        Start();
        GameObject emitter = new GameObject("emitter");
        AudioManager.Instance.Play("bome3", emitter.transform, 0.3f);
        Wait(3);
        UnityEngine.Object.Destroy(emitter);
        // Unity defers Destroy to the end of the frame, so a step is needed for the emitter to be
        // gone before the sound is asked for again.
        Engine.Step();
        AudioManager.Instance.Play("bome3", null, 1);
        AudioSource sound = Find("God/bome3").GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        // The volume must be the 1 asked for now, not the 0.3 left from the play on the emitter.
        Assert.Equal(1f, sound.volume);
    }

    [Fact]
    public void Music_plays_unless_switched_off()
    {
        Start();
        AudioSource music = Find("God").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("bgmusic", music.clip.name);
        // As with the sound switch, 1 is off and 0 is on, and turning it back on must restart the
        // same source.
        AudioManager.Instance.MusicSwitch = 1;
        Assert.False(music.isPlaying);
        AudioManager.Instance.MusicSwitch = 0;
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void The_background_scrolls_and_loops_and_chips_fall_back_to_the_top()
    {
        Start();
        Transform bg1 = Find("Background/bg1").transform;
        Wait(1);
        // The last argument is a count of decimal places, so a value such as -0.98 passes as -1.0.
        Assert.Equal(-1f, bg1.position.y, 1);
        bg1.position = new Vector3(0, -15.6f, 2);
        Engine.Step();
        // Pushed below the loop point, the background jumps back up by about 31.1 within one step.
        Assert.Equal(15.5f, bg1.position.y, 1);

        // Chips are found among the root objects by their clone name.
        Transform[] chips = Engine.roots.Where(r => r.name == "bgChip(Clone)").Select(r => r.transform).ToArray();
        Assert.Equal(5, chips.Length);
        Vector3 angles = chips[0].eulerAngles, fell = chips[0].position;
        Wait(0.5f);
        Assert.NotEqual(angles, chips[0].eulerAngles);
        Assert.Equal(fell.y - 1, chips[0].position.y, 1);
        chips[0].position = new Vector3(0, -12.5f, 1);
        Engine.Step();
        // No precision is given here, so the chip must be put back at exactly 12.
        Assert.Equal(12f, chips[0].position.y);
    }

    [Fact]
    public void The_sdk_calls_reach_their_callbacks()
    {
        Start();
        Assert.True(GameSdksManager.isFbInit);
        bool? signedIn = null;
        GameSdksManager.FBLogin((ok, id) => signedIn = ok);
        Assert.False(signedIn);

        // Before the preload reports, an ad is refused and not shown.
        bool award = false;
        string failed = null;
        GameSdksManager.AdsShow(ADSType.VIDEO, (scene, name, a) => award = a, null, (scene, name, error) => failed = error);
        // A refused ad reports an error through the failure callback and does not pause time.
        Assert.NotNull(failed);
        Assert.Equal(1f, Time.timeScale);
        Engine.Step();
        Assert.False(award);

        GameSdksManager.AdsShow(ADSType.VIDEO, (scene, name, a) => award = a);
        // The time scale is 0 while the ad is shown, and 1 again once the award callback has run.
        Assert.Equal(0f, Time.timeScale);
        Engine.Step();
        Assert.True(award);
        Assert.Equal(1f, Time.timeScale);

        // Closing first lets BannerShow print its shown line; with REMOVE_ADS set to 1, no banner
        // is shown.
        GameSdksManager.BannerClose(0);
        Assert.Contains("banner YOUR_ADS_TOPBANNER_ID shown",
            Printed(() => GameSdksManager.BannerShow(0, BannerType.TGBannerNormal, 0, 0, 1080, 168, 30)));
        GameSdksManager.BannerClose(0);
        Data.REMOVE_ADS = 1;
        Assert.DoesNotContain("shown", Printed(() => GameSdksManager.BannerShow(0, BannerType.TGBannerNormal, 0, 0, 1080, 168, 30)));

        Assert.Contains("af_purchase af_currency=USD, af_revenue=0.99, af_quantity=1",
            Printed(() => GameSdksManager.SendPurchaseEvent("0.99")));
    }
}
