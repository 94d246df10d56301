/*
 * Tests drive the music beat and the sound helpers through the EngineTest harness, checking the
 * recorded FMOD instances, one-shots and buses on RuntimeManager. The first test stages the game,
 * lets music run, then builds beat-driven objects and steps frame by frame against a 30-frame
 * beat. The other two call BackGroundMusic and SoundStatics directly.
 */
using System.Linq;
using Example;
using FMODUnity;
using TapBounce;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class SoundTests : EngineTest
    {
        /// <summary>
        /// Every Run count below is this beat length or a fraction of it, so the assertions expect
        /// a beat every 30 frames.
        /// </summary>
        const int FramesPerBeat = 30;

        [Fact]
        public void TheWorldMusicBeatDrivesBarsReactorsAndPulses()
        {
            BeatBar bar = null;
            SpriteRenderer reactor = null;
            BeatSizeLerper lerper = null;
            PolarParticleMovement polar = null;
            Stage();
            // Six beats pass before any beat-driven object exists, so they all join music that is
            // already playing.
            Run(6 * FramesPerBeat);
            Scene(() =>
            {
                bar = Obj("Bar", new Vector3(0, -2, 0)).AddComponent<BeatBar>();
                bar.maxHeight = Obj("BarTop", new Vector3(0, 2, 0)).transform;
                bar.beatJumpForcePerDistance = 4;
                bar.gravityPerDistance = -20;
                reactor = Obj("Reactor").AddComponent<SpriteRenderer>();
                reactor.gameObject.AddComponent<TestBeatReactor>();
                lerper = Obj("Lerper").AddComponent<BeatSizeLerper>();
                lerper.targetSizeMultiplier = 2;
                lerper.sizeChangeCurve = Linear();
                lerper.beatLenghtMultiplier = 0.5f;
                polar = Obj("Polar").AddComponent<ParticleSystem>().gameObject.AddComponent<PolarParticleMovement>();
                polar.amountOfDirections = 4;
                polar.Radius = 1;
                polar.MovementOnRadius = polar.RotationChangeCurve = Curve(1);
                var pulse = polar.gameObject.AddComponent<BeatReactingPolarParticles>();
                pulse.targetSizeMultiplier = 3;
                // With beatLenghtMultiplier 0.5 this curve spans 15 frames, peaking near frame
                // 7.5, so the radius should reach 1 × 3 and fall back to 1 within half a beat.
                pulse.sizeChangeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
                pulse.beatLenghtMultiplier = 0.5f;
            }, 2);
            Assert.True(RuntimeManager.Instances.Single(i => i.Path == GameScenes.WorldMusic[0]).Playing);
            Run(FramesPerBeat);
            // On the beat that has just landed, nothing has scaled yet and LastBeatT matches the
            // current time.
            Assert.Equal(1f, lerper.transform.localScale.x);
            Assert.Equal(1f, polar.Radius);
            Assert.Equal(Time.time, BackGroundMusic.LastBeatT);
            Assert.False(reactor.enabled);
            Assert.Equal(-2f, bar.transform.position.y); // waits at its start
            Run(10);
            // Ten frames after the beat, the bar has jumped above its start.
            Assert.True(bar.transform.position.y > -2);
            Assert.True(lerper.transform.localScale.x > 1);
            // Twenty more frames reach the next beat, where the reactor turns on and the bar has
            // landed again.
            Run(FramesPerBeat - 10);
            Assert.True(reactor.enabled);
            Assert.Equal(-2f, bar.transform.position.y);
            // Eight frames in is just past the pulse curve's peak, so the radius sits near its
            // maximum of 3.
            Run(FramesPerBeat / 4 + 1);
            Assert.InRange(polar.Radius, 2.9f, 3f);
            Run(FramesPerBeat / 4);
            // At 15 frames, half a beat, the linear lerper reaches its full multiplier of 2 while
            // the pulse curve has returned to 0.
            Assert.InRange(lerper.transform.localScale.x, 1.9f, 2f);
            Assert.Equal(1f, polar.Radius);
            JumpingLevel.PauseGame();
            // The first pause disables the bar and the second brings it back.
            Assert.False(bar.enabled);
            JumpingLevel.PauseGame();
            Object.Destroy(bar.gameObject);
            Run(1);
            JumpingLevel.PauseGame(); // a destroyed bar no longer listens
            JumpingLevel.PauseGame();
            // Pausing after the bar's destruction must log nothing.
            NoErrors();
        }

        [Fact]
        public void MusicSwitchesOnlyToANewEvent()
        {
            BackGroundMusic.SwitchToMusic("event:/Music/A");
            // Asking again for the event already playing creates no second instance.
            BackGroundMusic.SwitchToMusic("event:/Music/A");
            Assert.Single(RuntimeManager.Instances);
            BackGroundMusic.SwitchToMusic("event:/Music/B");
            // A new event stops the old instance and plays a second one.
            Assert.False(RuntimeManager.Instances[0].Playing);
            Assert.True(RuntimeManager.Instances[1].Playing);
        }

        [Fact]
        public void EffectsPlayByReferenceAndJumpsRiseInPitchNearTheGoal()
        {
            Boot();
            Assert.Equal(GameScenes.WallBounceSFX, SoundStatics.GetSoundEvent(SFXreference.NormalWallBounce));
            // An empty path plays nothing.
            SoundStatics.PlayOneShotSound("");
            Assert.Empty(RuntimeManager.OneShots);
            SoundStatics.PlayOneShotSound(GameScenes.GoalSFX);
            Assert.Equal(new[] { GameScenes.GoalSFX }, RuntimeManager.OneShots);
            SoundStatics.UpdateJumpPitchDistanceSettings(new Vector2(0, 10), Vector2.zero);
            // With the points (0,10) and the origin, jumps at y 0, 5 and 10 get pitches 1, 1.5 and
            // 2, a linear rise across that distance.
            foreach (float y in new[] { 0f, 5f, 10f }) SoundStatics.PlayJumpSound(GameScenes.JumpSFX, new Vector2(0, y));
            Assert.Equal(new[] { 1f, 1.5f, 2f }, RuntimeManager.Instances.Select(i => i.Pitch));
            SoundStatics.PauseGamePlaySounds(true);
            // Pausing gameplay sounds pauses the whole gameplay bus.
            Assert.True(RuntimeManager.Buses[Constants.GamePlayBusPath].Paused);
        }
    }
}
