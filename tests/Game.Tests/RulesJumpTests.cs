using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the jump itself: the take-off's force, the landing's mark and the wind's classes.
/// </summary>
public class RulesJumpTests
{
    private static readonly MethodInfo fixedUpdate = typeof(JumperPhase).GetMethod("FixedUpdate", BindingFlags.NonPublic | BindingFlags.Instance);

    [Fact]
    public void TakeOffGivesOneImpulseOfTheTimedJumpForce()
    {
        using (TestGame game = new TestGame())
        {
            GameObject player = GameController.Instance.player;
            TakeOffMovePhase phase = player.GetComponent<TakeOffMovePhase>();
            Rigidbody body = player.GetComponent<Rigidbody>();

            // 40 % of jumpForce (200) for any swipe, up to 60 % more for its timing.
            player.GetComponent<Jumper>().JumpOff(0.5f);
            float force = 140;
            Assert.Equal(force, phase.realJumpForce, 3);

            // The phase's first physics step, as the engine calls it: half the force forward and
            // half up, at once.
            Vector3 before = body.velocity;
            fixedUpdate.Invoke(phase, null);
            Vector3 change = body.velocity - before;
            Assert.Equal(force / 2 / body.mass, change.x, 4);
            Assert.Equal(force / 2 / body.mass, change.y, 4);
            Assert.Equal(0f, change.z, 4);

            // No more impulses after the first step.
            before = body.velocity;
            fixedUpdate.Invoke(phase, null);
            Assert.Equal(before.x, body.velocity.x, 4);
            Assert.Equal(before.y, body.velocity.y, 4);
        }
    }

    [Theory]
    [InlineData(0.2f, false, 0.7f)]
    [InlineData(3f, false, 0.5f)]
    [InlineData(0.5f, true, 0f)]
    public void LandingFactorFollowsTheHeightAtTheLandingPosition(float height, bool tumbledAir, float factor)
    {
        using (TestGame game = new TestGame())
        {
            // A jump under way: GameController.Landed shows the distance in the game menu.
            game.Do("press OnStartPressed", "wait 1");
            Jumper jumper = GameController.Instance.player.GetComponent<Jumper>();
            jumper.height = height;
            jumper.EnterLandingPosition();
            // Only the height at the start of the phase counts.
            jumper.height = 10;
            if (tumbledAir)
            {
                GameController.Instance.state = GameState.tumbledAir;
            }
            jumper.Landed();
            Assert.Equal(factor, Rating.Instance.GetLandingFactor(), 4);
        }
    }

    [Theory]
    [InlineData(WindDirection.upwind, 0f, 20f, 45f, 315f, 359.9f)]
    [InlineData(WindDirection.tailwind, 135f, 180f, 225f)]
    [InlineData(WindDirection.sidewind, 45.1f, 90f, 134.9f, 225.1f, 270f, 314.9f)]
    public void WindDirectionClassByAngle(WindDirection expected, params float[] angles)
    {
        PlayerLoop.Reset();
        Wind wind = new GameObject("Wind").AddComponent<Wind>();
        foreach (float angle in angles)
        {
            wind.rotationAngle = angle;
            Assert.True(expected == wind.GetCurrentWindDirection(), angle + "° is not " + expected);
        }
        PlayerLoop.Reset();
    }
}
